/*
 * Records the current user's reaction to an event and reports the event's rank. The validator lets
 * only defined ReactionType values through. The handler stores a reaction tied to the user,
 * commits, then calls RankEventTable. When ranking reports no update, a summary holding only the
 * event id is returned; otherwise an EventReactionEvent message is queued and the summary also
 * carries the rank and like count.
 */
using FluentValidation;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using MediatR;

namespace Lanvolio.Events.Application.Requests.Reactions;

public class ReactToEventCommand : Command<EventReactionSummaryDto>
{
    public Guid EventId { get; set; }
    public ReactionType ReactionType { get; set; }

    public class Validator : AbstractValidator<ReactToEventCommand>
    {
        public Validator() => RuleFor(x => x.ReactionType).IsInEnum();
    }

    public class Handler(
        IUnitOfWork unitOfWork,
        IValidator<ReactToEventCommand> validator)
        : CommandHandler<ReactToEventCommand, EventReactionSummaryDto>(unitOfWork, validator)
    {
        public override async Task<IResult<EventReactionSummaryDto>> Handle(ReactToEventCommand request,
            CancellationToken cancellationToken)
        {
            var @event = await UnitOfWork.EventRepository.SingleOrDefaultAsync(a => a.Id == request.EventId);
            if (@event == null)
                return Error<EventReactionSummaryDto>("invalid-event", UNKNOWN, "Invalid Event Id");

            // The reaction is tied to UserIdentity.Id, the user making the request.
            _ = await UnitOfWork.EventReactionRepository.AddAsync(new()
            {
                EventId = request.EventId,
                UserId = UserIdentity.Id,
                ReactionType = request.ReactionType
            });

            var result = await UnitOfWork.CommitAsync(cancellationToken);

            if (!result.IsSuccessful)
                return Error<EventReactionSummaryDto>("error-occurred", result.ErrorType,
                    result.Status ?? StaticTranslation.AnUnknownErrorOccured);

            // Ranking runs only after a successful commit, so the new reaction is saved before the
            // table is ranked.
            var (isUpdated, position) = await RankEventTable(UnitOfWork, @event, "", cancellationToken);

            if (!isUpdated) return Success(new EventReactionSummaryDto(@event.Id));


            //Update that the event was liked
            await AddMessage(new EventReactionEvent(request, UserIdentity, DateTime.UtcNow, @event));
            return Success(new EventReactionSummaryDto(@event.Id)
            {
                Rank = position + 1,
                ReactionsCount = @event.NumberOfLikes
            });
        }
    }
}

/// <summary>
/// Notification carrying the command, the reacting user, the UTC time of the reaction and the
/// event.
/// </summary>
public record EventReactionEvent(ReactToEventCommand Command, UserIdentity User, DateTime DateLiked, Event Event)
    : INotification;
