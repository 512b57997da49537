/*
 * Deletes one venue by ID and returns the deleted ID. An unknown ID throws a NotFoundException,
 * and a save that writes no rows gives a failure result.
 */
using Ardalis.GuardClauses;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Locations;
public class DeleteEventCenterCommand : ICommand
{
    public Guid Id { get; set; }
}

public partial class DeleteEventCenterCommandHandler : ICommandHandler<DeleteEventCenterCommand>
{
    public async Task<IResult> Handle(DeleteEventCenterCommand request, CancellationToken cancellationToken)
    {
        Guard.Against.Null(request, nameof(request));

        // FindAsync returns null for a missing ID, which the NotFound guard turns into the
        // exception.
        var eventCenter = await dbContext.EventCentres.FindAsync(request.Id);
        Guard.Against.NotFound(nameof(eventCenter), eventCenter);

        dbContext.EventCentres.Remove(eventCenter);

        var response = await dbContext.SaveChangesAsync(cancellationToken);
        return response > 0
            ? GlobalResult.Success(eventCenter.Id)
            : GlobalResult.Failure(ErrorMessages.SaveChangesFailedError);
    }
}
