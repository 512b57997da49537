/*
 * Fetches a user's profile. The handler looks the user up by account id and wraps whatever the
 * repository returns in a success result.
 */
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Users.DTO;
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Users.Application.Requests.Users;
public partial class GetUserProfileQuery : IRequest<Result<UserProfileDto>>
{
    /// <summary>
    /// This id is matched against the account id in the repository lookup, not the user id.
    /// </summary>
    public Guid UserId { get; set; }

    public partial class Handler : IRequestHandler<GetUserProfileQuery, Result<UserProfileDto>>
    {
        public async Task<Result<UserProfileDto>> Handle(GetUserProfileQuery request, CancellationToken cancellationToken)        
        {
            var result = await _uow.UserRepository.GetUserByAccountId(request.UserId);
            return Result.Success(result);
        }    
    }
}
