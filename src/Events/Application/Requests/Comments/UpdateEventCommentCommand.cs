/*
 * Replaces the text of one of the caller's comments: the handler finds it through the OwnedBy
 * filter, marks it modified and saves. It publishes EventCommentUpdatedEvent when the save reports
 * a change.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using MediatR;

namespace Lanvolio.Events.Application.Requests.Comments;

public class UpdateEventCommentCommand : Command
{
    public Guid CommentId { get; set; }
    public string Comment { get; set; }

    public class Handler(ILanvolioContext context, IServiceProvider provider, IPublisher publisher) : CommandHandler<UpdateEventCommentCommand>(context, provider)
    {
        public override async Task<IResult?> Handle(UpdateEventCommentCommand request, CancellationToken cancellationToken)
        {
            var commentEntity = await context.EventComments
                .OwnedBy(Claims)
                .FirstNotFound(message: $"Could not find comment with id '{request.CommentId}'",
                    x => x.Id == request.CommentId,
                    cancellationToken);
            commentEntity.Comment = request.Comment;

            // Update marks the whole entity as modified, so every column of the comment row is
            // written, not only the text.
            context.EventComments.Update(commentEntity);

            var (isSaved, _) = await context.SaveChangesAsync(cancellationToken);
            if (isSaved)
            {
                publisher.NotifyAsync(new EventCommentUpdatedEvent(commentEntity, request, Claims, DateTime.Now));
            }

            // Success is returned whether or not the save reported a change; only the notification
            // depends on it.
            return Success();
        }
    }
}

/// <summary>
/// Notification with the updated comment, the command, the user and the time.
/// </summary>
public record EventCommentUpdatedEvent(EventComment comment, UpdateEventCommentCommand Command, UserIdentity User, DateTime DateUpdated) : INotification;
