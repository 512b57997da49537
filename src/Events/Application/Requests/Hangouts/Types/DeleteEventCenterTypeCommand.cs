/*
 * Deletes one venue category by its ID and returns the removed ID, or a failure result when the
 * save writes no rows.
 */
using Ardalis.GuardClauses;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Types;
public partial class DeleteEventCenterTypeCommand : ICommand
{
    public Guid Id { get; set; }
    public partial class Handler : ICommandHandler<DeleteEventCenterTypeCommand>
    {
        public async Task<IResult> Handle(DeleteEventCenterTypeCommand request, CancellationToken cancellationToken)
        {
            Guard.Against.Null(request, nameof(request));
            // FindAsync checks the context's tracked entities before querying and returns null for
            // an unknown ID, which the next guard turns into a not-found result.
            var eventCenterType = await dbContext.EventCentreTypes.FindAsync(request.Id);
            Guard.Against.NotFound(request.Id, eventCenterType);
            dbContext.Remove(eventCenterType);
            var response = await dbContext.SaveChangesAsync();
            return response > 0
                ? GlobalResult.Success(eventCenterType.Id)
                : GlobalResult.Failure(ErrorMessages.SaveChangesFailedError);
        }
    }
}
