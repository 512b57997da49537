/*
 * Sign-in, refresh, lookup and following of users, as the Users handlers call them.
 */
using Lanvolio.Users.Application.Requests.Users;
using Lanvolio.Users.Application.Services;
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Services;

/// <summary>
/// Pairs a success flag with the data; RefreshToken answers null data when it fails.
/// </summary>
public record ServiceResponse<T>(bool Success, T Data);

public interface IUserService
{
    Task<AuthResponse> Signin(string userName, string password, bool rememberMe, CancellationToken cancellationToken);
    Task<User> GetUser(Guid id, CancellationToken cancellationToken);
    Task<ServiceResponse<UserFollower>> FollowUser(Guid userId, CancellationToken cancellationToken);
    Task<ServiceResponse<AuthResponse>> RefreshToken(User user, string refreshToken);
}

public class UserService(IApplicationDbContext db, IAuthenticationService authenticationService, ITokenService tokenService,
    ICurrentUserProvider currentUser, IPublisher publisher) : IUserService
{
    public async Task<AuthResponse> Signin(string userName, string password, bool rememberMe, CancellationToken cancellationToken)
    {
        // The one input is matched against both user name and email. Only active, undeleted users
        // can sign in, and the first match wins.
        var user = await db.Users.FirstOrDefaultAsync(u => (u.UserName == userName || u.Email == userName) && u.IsActive && u.DateDeleted == null, cancellationToken);
        // An unknown user and a wrong password throw the same AuthenticationException, which
        // carries 401.
        if (user is null || !authenticationService.VerifyPassword(user, password))
            throw new AuthenticationException(Errors.Messages.AuthenticationFailed);
        return (await tokenService.GetAccessToken(user.Id, true)).Data;
    }

    public async Task<User> GetUser(Guid id, CancellationToken cancellationToken) =>
        await db.Users.FirstOrDefaultAsync(u => u.Id == id && u.DateDeleted == null, cancellationToken);

    public async Task<ServiceResponse<UserFollower>> FollowUser(Guid userId, CancellationToken cancellationToken)
    {
        // The follower is always the signed-in user, and the followed user is the argument.
        var follower = new UserFollower { UserId = userId, FollowerId = currentUser.GetUserId(), DateFollowed = DateTime.UtcNow };
        db.UserFollowers.Add(follower);
        // The event is published only after the row has been written, so its handlers never see a
        // follow that failed to save.
        var saved = await db.SaveChangesAsync(cancellationToken) > 0;
        if (saved)
            await publisher.Publish(new UserFollowedEvent { UserFollowed = userId, FollowedBy = follower.FollowerId, DateFollowed = follower.DateFollowed, isFollowed = true }, cancellationToken);
        // The new entity is returned even when nothing was saved; callers must check Success.
        return new(saved, follower);
    }

    public async Task<ServiceResponse<AuthResponse>> RefreshToken(User user, string refreshToken)
    {
        // The token must belong to this user, match exactly, be unrevoked and expire after the
        // current UTC time.
        var token = await db.UserTokens.FirstOrDefaultAsync(t => t.UserId == user.Id && t.RefreshToken == refreshToken && !t.IsRevoked && t.ExpiresAt > DateTime.UtcNow);
        if (token is null)
            return new(false, null);
        // The matched token is marked revoked on the tracked row before a new access token is
        // issued. Once that change is saved, the same refresh token no longer passes the filter
        // above.
        token.IsRevoked = true;
        return new(true, (await tokenService.GetAccessToken(user.Id, true)).Data);
    }
}
