/*
 * Makes the current user follow another user: the target is loaded by id, userService.FollowUser
 * performs the follow, and on success a FOLLOWING notification is published before the follow
 * result is returned as FollowUserResponseDto with the FOLLOWED message.
 */
using Lanvolio.Utility.Requests;
using Lanvolio.Users.Events;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Users.Models.Entities;
using MediatR;
using System.ComponentModel.DataAnnotations;

namespace Lanvolio.Users.Application.Requests.Users
{
    public class FollowUserCommand : Command<FollowUserResponseDto>
    {
        public Guid UserId { get; set; }
        public class Handler : CommandHandler<FollowUserCommand, FollowUserResponseDto>
        {
            public override async Task<Utility.DTO.Results.IResult<FollowUserResponseDto>> Handle(FollowUserCommand request, CancellationToken cancellationToken)
            {
                var userToFollow = await userService.GetUser(request.UserId, cancellationToken);
                if (userToFollow != null)
                {
                    var userIdToFollow = userToFollow.Id;
                    var followResult = await userService.FollowUser(userIdToFollow, cancellationToken);
                    if (followResult.Success)
                    {
                        // The first two arguments both use FOLLOWING; the text and picture
                        // describe the current user, the follower, and the followed user's id is
                        // passed last.
                        await PublishNotification(new NotificationEvent(Constants.Notifications.Types.FOLLOWING,
                                Constants.Notifications.Types.FOLLOWING,
                                $"{user.FullName} is following you now",
                                user.ProfilePicture,
                                userIdToFollow));
                        return Success(mapper.Map<FollowUserResponseDto>(followResult.Data), Constants.Users.Following.FOLLOWED);
                    }
                }
                // Both an unknown target and a failed follow end here with FOLLOW_FAILED.
                return Failure<FollowUserResponseDto>(Constants.Users.Following.FOLLOW_FAILED);
            }
        }
    }
}
