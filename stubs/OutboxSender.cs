/*
 * Stand-in for the outside email and SMS services (IEmailService, ISenderService): each message
 * (to, subject, body) is written as a text file into the folder set as "Outbox" in appsettings.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility;
using Microsoft.Extensions.Configuration;

namespace Lanvolio.Stubs;

public class OutboxSender(IConfiguration configuration) : IEmailService, ISenderService
{
    public Task<bool> SendNotification(EmailTemplate template, User user, List<string> recipients)
    {
        var body = template == EmailTemplate.SendConfirmationCode
            ? $"Hello {user.FirstName}, your confirmation code is {user.ConfirmationCode}"
            : $"Welcome to Lanvolio, {user.FirstName}!";
        return SendAsync(string.Join(",", recipients), template.ToString(), body);
    }

    public async Task<bool> SendAsync(string to, string subject, string body)
    {
        var folder = Path.Combine(AppContext.BaseDirectory, configuration["Outbox"] ?? "outbox");
        Directory.CreateDirectory(folder);
        await File.WriteAllTextAsync(Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.txt"),
            $"To: {to}\nSubject: {subject}\n\n{body}\n");
        return true;
    }
}
