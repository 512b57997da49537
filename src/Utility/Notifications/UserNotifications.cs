/*
 * The messages that are sent to a user, and the counters of what was sent.
 */
using Lanvolio.Users.Models.Entities;

namespace Lanvolio.Utility.Notifications;

/// <summary>
/// A subject and body pair, which any sender can use.
/// </summary>
public record NotificationMessage(string Subject, string Body);

/// <summary>
/// Wraps one user; the messages read its fields, and the counters change that same object in place.
/// </summary>
public class UserNotifications(User user)
{
    public NotificationMessage CreateDeleteProfileMessage() =>
        new("Your profile is being deleted", $"Hello {user.FirstName}, your Lanvolio profile is being deleted.");

    /// <summary>
    /// Reads user.Password as plain text, which SeedUserPasswordHash fills in, so build this
    /// message after seeding.
    /// </summary>
    public NotificationMessage CreateNewAccountMessage() =>
        new("Your Lanvolio account", $"Hello {user.FirstName}, your user name is {user.UserName} and your password is {user.Password}");

    /// <summary>
    /// The body carries both the code and the user's id.
    /// </summary>
    public NotificationMessage CreatePasswordResetMessage(string confirmationCode) =>
        new("Reset your password", $"Hello {user.FirstName}, your password reset code is {confirmationCode} for user id {user.Id}");

    public void IncrementSMSSendCount() => user.SMSSendCount++;

    public void IncrementMailSendCount() => user.MailSendCount++;
}
