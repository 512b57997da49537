/*
 * Replaces the set of categories assigned to one venue. All of its current category links are
 * removed and one link is added for each supplied category ID. Both steps are saved in one
 * SaveChangesAsync call, so they succeed or fail together.
 */
using Ardalis.GuardClauses;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests.Hangouts.Locations;
public partial class SetEventCenterTypesCommand : ICommand
{
    public Guid EventCenterId { get; set; }
    public Guid[] EventCenterTypeIds { get; set; } = [];

    public partial class Handler : ICommandHandler<SetEventCenterTypesCommand>
    {
        public async Task<IResult> Handle(SetEventCenterTypesCommand request, CancellationToken cancellationToken)
        {
            Guard.Against.Null(request, nameof(request));
            // Guid.Empty is rejected with an ArgumentException before any mapping is read.
            Guard.Against.Default(request.EventCenterId, nameof(request.EventCenterId));
            var existingMappings = await dbContext.EventCenterTypeMappings
                .Where(x => x.EventCenterId == request.EventCenterId)
                .ToListAsync(cancellationToken);

            if (existingMappings.Any())
            {
                dbContext.EventCenterTypeMappings.RemoveRange(existingMappings);
            }

            // An empty array skips the inserts, so the call only clears the venue's categories.
            if (request.EventCenterTypeIds.Any())
            {
                // Duplicate IDs in the array become separate mappings.
                var newMappings = request.EventCenterTypeIds.Select(typeId => new EventCentreTypeMapping
                {
                    EventCenterId = request.EventCenterId,
                    EventCenterTypeId = typeId
                }).ToList();
                dbContext.EventCenterTypeMappings.AddRange(newMappings);
            }
            
            // The count covers removals plus inserts. It is zero only when the venue had no links
            // and none were supplied, and that case is reported as a failure.
            var response = await dbContext.SaveChangesAsync();
            return response != 0
                ? GlobalResult.Success()
                : GlobalResult.Failure(ErrorMessages.SaveChangesFailedError);
        }
    }
}
