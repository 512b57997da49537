/*
 * Adds a comment to an event and keeps the event's comment count in step. The handler stages the
 * new comment and the summary change and saves both in one call. It then publishes
 * EventCommentAddedEvent and returns the freshly read summary.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Application.Repository.Extensions;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using MediatR;
using Microsoft.Extensions.Logging;

namespace Lanvolio.Events.Application.Requests.Comments;

public class AddEventCommentCommand : Command<EventCommentSummaryDto>
{
    public Guid EventId { get; set; }
    public string Comment { get; set; } = null!;

    public class Handler(ILanvolioContext context, IServiceProvider provider, ILogger<Handler> logger, IPublisher publisher)
        : CommandHandler<AddEventCommentCommand, EventCommentSummaryDto>(context, provider)
    {
        public readonly ILogger _logger = logger;

        public override async Task<IResult<EventCommentSummaryDto>?> Handle(AddEventCommentCommand request, CancellationToken cancellationToken)
        {
            var eventItem = await context.Events.FindAsync([request.EventId], cancellationToken);
            // An unknown event id is answered with a success that holds an empty summary, and
            // nothing is staged or saved.
            if (eventItem is null) return Success(new EventCommentSummaryDto());

            var comment = new EventComment
            {
                Comment = request.Comment,
                EventId = eventItem.Id,
                CommentBy = Claims.Id,
            };

            context.EventComments.Add(comment);

            await context.EventReactionSummaries.UpsertForeignPropertyAsync(eventItem.Id, summary =>
            {
                // With an existing summary row the count goes up by one, for example 4 becomes 5;
                // otherwise the factory below creates a row keyed by the event id with a count of
                // 1.
                summary.CommentsCount += 1;
                return summary;
            }, () => new EventReactionSummary
            {
                Id = eventItem.Id,
                CommentsCount = 1
            }, e => e.Id == eventItem.Id);

            var (isSaved, _) = await context.SaveChangesAsync(cancellationToken);
            if (isSaved)
            {
                publisher.NotifyAsync(new EventCommentAddedEvent(Claims, DateTime.Now, request));
                // The summary is read after the save so its count includes this comment; the
                // caller's id is passed for the liked flag.
                var summaryDto = await context.GetEventCommentDetails(eventItem.Id, Claims.Id);
                return Success(new EventCommentSummaryDto { Reaction = summaryDto });
            }

            return Failure<EventCommentSummaryDto>("Unable to add comment");
        }
    }


}

/// <summary>
/// Notification with the commenting user, the time and the original command.
/// </summary>
public record EventCommentAddedEvent(UserIdentity User, DateTime DateAdded, AddEventCommentCommand Command) : INotification;
