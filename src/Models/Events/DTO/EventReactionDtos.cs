/*
 * What the comment, reaction and insight jobs answer: an event's reaction summary, its comments
 * with their authors, and its counters.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Users.DTO;
using Lanvolio.Utility.Extensions;

namespace Lanvolio.Models.Events.DTO;

public class EventReactionSummaryDto
{
    /// <summary>
    /// Lets serializers and object mappers create it with no arguments.
    /// </summary>
    public EventReactionSummaryDto() { }
    /// <summary>
    /// Sets only Id, which leaves every count at 0 and HasLikedEvent false.
    /// </summary>
    public EventReactionSummaryDto(Guid id) => Id = id;

    public Guid Id { get; set; }
    public int CommentsCount { get; set; }
    public int ReactionsCount { get; set; }
    public int Rank { get; set; }
    public bool HasLikedEvent { get; set; }
}

public class EventCommentSummaryDto
{
    public EventReactionSummaryDto Reaction { get; set; }
    /// <summary>
    /// Starts empty, so an event with no comments answers an empty list rather than null.
    /// </summary>
    public List<CommentDto> Comments { get; set; } = [];
}

public class CommentDto
{
    public Guid CommentId { get; set; }
    public string Comment { get; set; }
    public DateTime DateAdded { get; set; }
    public UserInformation Owner { get; set; }
}

public class EventInsightDto
{
    public Guid Id { get; set; }
    public int NumberOfLikes { get; set; }
    public double Rating { get; set; }
    public int? TotalTickets { get; set; }
    public int? RemainingTicketCount { get; set; }
}

public static class EventInsightExtensions
{
    /// <summary>
    /// The rules for each member come from the configuration of Mapping.Mapper; this method only
    /// names the target type.
    /// </summary>
    public static EventInsightDto ToDto(this Event @event) => Mapping.Mapper.Map<EventInsightDto>(@event);
}
