/*
 * Deletes one of the caller's comments: the handler finds it through the OwnedBy filter, lowers
 * the event's comment count and removes the comment. Both changes go through one save, after which
 * it publishes EventCommentDeletedEvent and returns the re-read reaction summary.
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

namespace Lanvolio.Events.Application.Requests.Comments;

public class DeleteEventCommentCommand : Command<EventReactionSummaryDto>
{
    public Guid CommentId { get; set; }

    public class Handler(ILanvolioContext context, IServiceProvider provider, IPublisher publisher)
        : CommandHandler<DeleteEventCommentCommand, EventReactionSummaryDto>(context, provider)
    {
        public override async Task<IResult<EventReactionSummaryDto>?> Handle(DeleteEventCommentCommand request,
            CancellationToken cancellationToken)
        {
            //get the target comment
            var commentEntity = await context
                .EventComments.OwnedBy(Claims).FirstNotFound(
                    $"Could not find comment with id '{request.CommentId}'",
                    x => x.Id == request.CommentId,
                    cancellationToken);

            //update the event summary
            await context.EventReactionSummaries.UpsertForeignPropertyAsync(commentEntity.EventId, summary =>
            {
                // The count drops by one, for example 5 becomes 4; when no summary row matches,
                // the factory supplies one carrying only the event id.
                summary.CommentsCount -= 1;
                return summary;
            }, () => new EventReactionSummary
            {
                Id = commentEntity.EventId,
            }, e => e.Id == commentEntity.EventId);

            context.EventComments.Remove(commentEntity);
            // Both staged changes, the summary update and the removal, are sent to the database in
            // this one save call.
            var (isSaved, _) = await context.SaveChangesAsync(cancellationToken);

            if (isSaved)
            {
                publisher.NotifyAsync(new EventCommentDeletedEvent(Claims, DateTime.Now, request));
                //load updated value
                var summaryDto = await context.GetEventCommentDetails(commentEntity.EventId, Claims.Id);
                // Unlike the add command, the summary is returned directly rather than wrapped in
                // EventCommentSummaryDto.
                return Success(summaryDto);
            }

            return Failure<EventReactionSummaryDto>("Unable to delete comment");
        }
    }
}

/// <summary>
/// Notification with the deleting user, the time and the command.
/// </summary>
public record EventCommentDeletedEvent(UserIdentity User, DateTime DateDeleted, DeleteEventCommentCommand Command) : INotification;
