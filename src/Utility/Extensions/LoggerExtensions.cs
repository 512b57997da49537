/*
 * Logging helpers of the handlers.
 */
using Microsoft.Extensions.Logging;

namespace Lanvolio.Utility.Extensions;

public static class LoggerExtensions
{
    /// <summary>
    /// Logs at Error level with the exception, and keeps the address as the structured Email
    /// property.
    /// </summary>
    public static void SendConfirmationCodeFailed(this ILogger logger, string email, Exception e) =>
        logger.LogError(e, "Sending the confirmation code to {Email} failed", email);
}
