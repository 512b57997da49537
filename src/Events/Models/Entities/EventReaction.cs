/*
 * Stored EventReaction row: a user's reaction to an event, and the kinds of reaction.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventReaction
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public Guid UserId { get; set; }
    public ReactionType ReactionType { get; set; }
}

public enum ReactionType { Like }

/// <summary>An event's running counts, keyed by the event's id.</summary>
public class EventReactionSummary
{
    public Guid Id { get; set; }
    public int CommentsCount { get; set; }
}
