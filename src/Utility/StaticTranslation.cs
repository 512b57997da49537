/*
 * The messages that the event handlers answer with.
 */
namespace Lanvolio.Utility;

public static class StaticTranslation
{
    public const string AnUnknownErrorOccured = "An unknown error occurred";
    public const string EntityModifiedSuccessful = "Modified successfully";
    public const string MetricUpdatedSuccessful = "Rating saved successfully";
}
