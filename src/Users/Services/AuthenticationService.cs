/*
 * Passwords, codes and the signed-in user. Passwords are stored hashed.
 */
using System.Security.Cryptography;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.CodeGen;
using Lanvolio.Utility.Services;
using Microsoft.AspNetCore.Identity;

namespace Lanvolio.Users.Services;

public interface IAuthenticationService
{
    string GenerateConfirmationCode();
    string GeneratePassword(int length);
    Task<User> GetCurrentUser();
    Task<User> GetUserById(Guid id);
    bool IsProfileCompleted(User user);
    User SeedUserPasswordHash(User user, string password = null);
    User SetPassword(User user, string password);
    bool VerifyPassword(User user, string password);
}

public class AuthenticationService(IApplicationDbContext db, ICurrentUserProvider currentUser) : IAuthenticationService
{
    /// <summary>
    /// One hasher is shared by every instance; HashPassword salts each hash, so the same password
    /// gives different hashes and only VerifyHashedPassword can check one.
    /// </summary>
    private static readonly PasswordHasher<User> Hasher = new();

    public string GenerateConfirmationCode() => CodeGenerator.GenerateCode(null, new CodeGenSetting());

    /// <summary>
    /// Each character is drawn uniformly at random from an alphabet that leaves out l, o, I, O, 0
    /// and 1.
    /// </summary>
    public string GeneratePassword(int length) => RandomNumberGenerator.GetString("abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789", length);

    public Task<User> GetCurrentUser() => GetUserById(currentUser.GetUserId());

    /// <summary>
    /// FindAsync answers null when no user has the id.
    /// </summary>
    public async Task<User> GetUserById(Guid id) => await db.Users.FindAsync(id);

    /// <summary>
    /// All four fields must be non-blank; an empty or whitespace-only value makes the profile
    /// incomplete.
    /// </summary>
    public bool IsProfileCompleted(User user) =>
        new[] { user.FirstName, user.LastName, user.Email, user.PhoneNo }.All(v => !string.IsNullOrWhiteSpace(v));

    /// <summary>
    /// The password is the given one, else the user's existing Password, else a new 8-character
    /// one; it is also written back to user.Password before it is hashed.
    /// </summary>
    public User SeedUserPasswordHash(User user, string password = null) => SetPassword(user, user.Password = password ?? user.Password ?? GeneratePassword(8));

    public User SetPassword(User user, string password)
    {
        user.PasswordHash = Hasher.HashPassword(user, password);
        return user;
    }

    /// <summary>
    /// A user with no hash never verifies; SuccessRehashNeeded still counts as a match, because
    /// only Failed is rejected.
    /// </summary>
    public bool VerifyPassword(User user, string password) =>
        user.PasswordHash != null && Hasher.VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Failed;
}
