/*
 * Cancels an event. It loads the event and asks the event's UpdateStatus, given the injected
 * state, to move it to the cancelled status with the request's reason and remark; if that call
 * refuses, its message is returned as an error. Otherwise the handler commits, publishes an
 * EventCancelledEvent only when the commit succeeds, and returns the commit result.
 */
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Events;

public class CancelEventCommand : Command
{
    public Guid EventId { get; set; }
    public string Reason { get; set; }
    public string Remark { get; set; }

    public class Handler(
        IUnitOfWork unitOfWork,
        IState state)
        : CommandHandler<CancelEventCommand>(unitOfWork)
    {
        public override async Task<IResult> Handle(CancelEventCommand request, CancellationToken cancellationToken)
        {
            var @event = await UnitOfWork.EventRepository.SingleOrDefaultAsync(x => x.Id == request.EventId);
            if (@event == null)
                return Error("invalid", UNKNOWN, "Invalid event Id");

            (bool response, string message) = await @event.UpdateStatus(state,
                Security.Enum.TicketStatus.CANCELLED, request.Reason, request.Remark);
            if (!response)
                return Error("invalid-state", UNKNOWN, message);

            var result = await UnitOfWork.CommitAsync(cancellationToken);
            // Publishing only after a successful commit means listeners never hear of a
            // cancellation that was not saved.
            if (result.IsSuccessful)
                await PublishNotification(new EventCancelledEvent(request, DateTime.Now, UserIdentity, @event), cancellationToken);
            return ToServiceResult(result);
        }
    }
}
