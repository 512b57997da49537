/*
 * A MediatR notification for a follow or unfollow: who was followed, by whom, when, and the
 * command behind it.
 */
using MediatR;

namespace Lanvolio.Users.Application.Requests.Users;
public record UserFollowedEvent : INotification
{
    public FollowUserCommand Command { get; init; }
    public Guid UserFollowed { get; init; }
    public Guid FollowedBy { get; init; }
    public DateTime DateFollowed { get; init; } //DATE USER WAS FOLLOWED
    public bool isFollowed { get; init; } //FOLLOW OR UNFOLLOW
}
