/*
 * Replaces the whole set of audience types linked to one venue category. Every existing link for
 * the category is removed and one link is added for each supplied persona ID. Both steps are saved
 * in one SaveChangesAsync call, so they succeed or fail together.
 */
using Ardalis.GuardClauses;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests.Hangouts.Types;
public partial class SetEventCenterTypePersonaCommand : ICommand
{
    public Guid EventCenterTypeId { get; set; }
    public Guid[] PersonaIds { get; set; } = [];

    public partial class Handler : ICommandHandler<SetEventCenterTypePersonaCommand>
    {
        public async Task<IResult> Handle(SetEventCenterTypePersonaCommand request, CancellationToken cancellationToken)
        {
            Guard.Against.Null(request, nameof(request));
            // Guid.Empty is rejected with an ArgumentException before any mapping is read.
            Guard.Against.Default(request.EventCenterTypeId, nameof(request.EventCenterTypeId));
            Guard.Against.Null(request.PersonaIds, nameof(request.PersonaIds));

            var existingMappings = await dbContext.EventCenterTypePersonas
                .Where(x => x.EventCenterTypeId == request.EventCenterTypeId)
                .ToListAsync(cancellationToken);

            if (existingMappings.Any())
            {
                dbContext.EventCenterTypePersonas.RemoveRange(existingMappings);
            }

            // Each persona ID becomes its own mapping, so duplicate IDs are not merged. An empty
            // array leaves the category with no links.
            var newMappings = request.PersonaIds.Select(personaId => new EventCentreTypePersona
            {
                EventCenterTypeId = request.EventCenterTypeId,
                PersonaId = personaId
            }).ToList();

            dbContext.EventCenterTypePersonas.AddRange(newMappings);
            // The count covers removals plus inserts: 2 old links and 3 new IDs give 5. It is 0
            // only when there were no old links and PersonaIds was empty, and that case is
            // reported as a failure.
            var response = await dbContext.SaveChangesAsync(cancellationToken);
            return response != 0
                ? GlobalResult.Success()
                : GlobalResult.Failure(ErrorMessages.SaveChangesFailedError);
        }
    }
}
