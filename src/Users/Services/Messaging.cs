/*
 * The outside email and SMS senders (stand-ins in stubs/).
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Models.Entities;

namespace Lanvolio.Users.Services
{
    /// <summary>
    /// Sends mail either from a template filled for a user or as a plain subject and body.
    /// </summary>
    public interface IEmailService
    {
        /// <summary>
        /// Each send answers a success flag rather than throwing.
        /// </summary>
        Task<bool> SendNotification(EmailTemplate template, User user, List<string> recipients);
        Task<bool> SendAsync(string to, string subject, string body);
    }
}

namespace Lanvolio.Utility
{
    /// <summary>
    /// Has the same send shape as IEmailService.SendAsync.
    /// </summary>
    public interface ISenderService
    {
        Task<bool> SendAsync(string to, string subject, string body);
    }
}
