/*
 * Reads users for the Users handlers, and sends them their confirmation codes.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.DTO;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Contracts.Repository.Users;

public interface IUserRepository
{
    Task<User> GetUserByIdAsync(Guid id);
    Task<UserProfileDto> GetUserByAccountId(Guid accountId);
}

public interface IAccountService
{
    Task<bool> SendConfirmationCodeAsync(User user, string confirmationCode);
}

public class UserRepository(IApplicationDbContext db) : IUserRepository
{
    /// <summary>
    /// Loads the user together with its Personas collection; null for an unknown id. Unlike
    /// GetUserByAccountId, deleted users are not filtered out here.
    /// </summary>
    public Task<User> GetUserByIdAsync(Guid id) => db.Users.Include(u => u.Personas).FirstOrDefaultAsync(u => u.Id == id);

    /// <summary>
    /// Matches accountId against the user's own Id and skips rows with DateDeleted set. Both
    /// follower counts run as subqueries in the same query: a user followed by three others who
    /// follows one gets Followers 3 and Following 1. Null when no row matches.
    /// </summary>
    public Task<UserProfileDto> GetUserByAccountId(Guid accountId) =>
        db.Users.Where(u => u.Id == accountId && u.DateDeleted == null).Select(u => new UserProfileDto
        {
            Id = u.Id, UserName = u.UserName, FirstName = u.FirstName, LastName = u.LastName, Email = u.Email,
            PhoneNo = u.PhoneNo, ProfilePicture = u.ProfilePicture,
            Followers = db.UserFollowers.Count(f => f.UserId == u.Id),
            Following = db.UserFollowers.Count(f => f.FollowerId == u.Id)
        }).FirstOrDefaultAsync();
}

public class AccountService(IApplicationDbContext db, IEmailService emailService) : IAccountService
{
    public async Task<bool> SendConfirmationCodeAsync(User user, string confirmationCode)
    {
        // The code row is saved before the mail goes out, so it stays stored even if the send then
        // fails.
        db.UserRegistrationConfirmationCodes.Add(new UserRegistrationConfirmationCode { Code = confirmationCode, User = user });
        await db.SaveChangesAsync(default);
        // Set on the in-memory user after the save, so the email call, which receives the user,
        // sees the code; this method does not save it afterwards.
        user.ConfirmationCode = confirmationCode;
        // The result is the email service's own success flag.
        return await emailService.SendNotification(EmailTemplate.SendConfirmationCode, user, [user.Email]);
    }
}
