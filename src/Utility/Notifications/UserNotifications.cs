/*
 * The messages that are sent to a user, and the counters of what was sent.
 */
using Lanvolio.Users.Models.Entities;

namespace Lanvolio.Utility.Notifications;

public record NotificationMessage(string Subject, string Body);

public class UserNotifications(User user)
{
    public NotificationMessage CreateDeleteProfileMessage() =>
        new("Your profile is being deleted", $"Hello {user.FirstName}, your Lanvolio profile is being deleted.");

    public void IncrementSMSSendCount() => user.SMSSendCount++;

    public void IncrementMailSendCount() => user.MailSendCount++;
}
