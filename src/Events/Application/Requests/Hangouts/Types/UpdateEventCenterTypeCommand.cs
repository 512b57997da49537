/*
 * Renames a venue category and replaces its description. It first checks that the category exists
 * and that no other category already uses the new name.
 */
using Ardalis.GuardClauses;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Types;
public partial class UpdateEventCenterTypeCommand : ICommand
{
    public string Name { get; set; }
    public string? Description { get; set; }
    public Guid TypeId { get; set; }

    public partial class Handler : ICommandHandler<UpdateEventCenterTypeCommand>
    {
        public async Task<IResult> Handle(UpdateEventCenterTypeCommand request, CancellationToken cancellationToken)
        {
            Guard.Against.Null(request, nameof(request));
            // Ardalis NotFound throws a NotFoundException when the lookup returns null.
            Guard.Against.NotFound(request.TypeId, await dbContext.EventCentreTypes.FindAsync(request.TypeId));

            // The Id != TypeId condition excludes the category being edited, so keeping its
            // current name is not counted as a clash.
            var typeWithSameNameExist = await dbContext.EventCentreTypes
                .AnyAsync(x => x.Id != request.TypeId && x.Name == request.Name);
            Guard.Against.NoContent(!typeWithSameNameExist);

            // The first lookup already loaded this key, so this FindAsync is answered from the
            // tracked entity.
            var eventCenterType = await dbContext.EventCentreTypes.FindAsync(request.TypeId);
            eventCenterType.Name = request.Name;
            // Description is overwritten even when the request leaves it null, so omitting it
            // clears the stored value.
            eventCenterType.Description = request.Description;
            dbContext.EventCentreTypes.Update(eventCenterType);

            var response = await dbContext.SaveChangesAsync();
            return response > 0
                ? GlobalResult.Success(eventCenterType.Id)
                : GlobalResult.Failure(ErrorMessages.SaveChangesFailedError);
        }
    }
}
