/*
 * The error messages that handlers answer with.
 */
namespace Lanvolio.Utility.DTO.Results;

public static class ErrorMessages
{
    public const string SaveChangesFailedError = "Unable to save changes";
    public const string EVENT_NOT_FOUND = "Event not found";
    public const string EVENT_TICKET_NOT_FOUND = "Event ticket not found";
    /// <summary>
    /// NotFound("Event") gives "Event not found".
    /// </summary>
    public static string NotFound(string name) => $"{name} not found";
    /// <summary>
    /// Duplicate("Role") gives "Role already exists".
    /// </summary>
    public static string Duplicate(string name) => $"{name} already exists";
}
