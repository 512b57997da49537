/*
 * Overwrites a venue's name, description, address and location fields from the command. It
 * validates the location and checks that the venue exists before changing anything, and it leaves
 * the venue's category links as they are.
 */
using Ardalis.GuardClauses;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Locations;
public class UpdateEventCenterCommand : ICommand
{
    /// <summary>
    /// Identifies the venue to update. Every other field replaces the stored value.
    /// </summary>
    public Guid LocationId { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public string Address { get; set; }
    public Guid? StateId { get; set; }
    public Guid CountryId { get; set; }
    public Guid? LgaId { get; set; }
    public Guid? TownId { get; set; }
}

public partial class UpdateEventCenterCommandHandler : ICommandHandler<UpdateEventCenterCommand>
{
    public async Task<IResult> Handle(UpdateEventCenterCommand request, CancellationToken cancellationToken)
    {
        Guard.Against.Null(request, nameof(request));

        // Validation runs before the venue is loaded, so if it throws, nothing is read or changed.
        await ValidateLocation(request);

        var eventCenter = await dbContext.EventCentres.FirstOrDefaultAsync(x => x.Id == request.LocationId, cancellationToken);
        Guard.Against.NotFound(nameof(eventCenter), eventCenter);

        eventCenter.Name = request.Name;
        eventCenter.Description = request.Description;
        eventCenter.Address = request.Address;
        eventCenter.CountryId = request.CountryId;
        // Nullable IDs are copied as given, so a null StateId, LgaId or TownId clears that stored
        // value.
        eventCenter.StateId = request.StateId;
        eventCenter.LgaId = request.LgaId;
        eventCenter.TownId = request.TownId;

        // Update marks the whole entity as Modified, so every column is written even when its
        // value has not changed.
        dbContext.EventCentres.Update(eventCenter);

        var response = await dbContext.SaveChangesAsync(cancellationToken);
        return response > 0
            ? GlobalResult.Success(eventCenter.Id)
            : GlobalResult.Failure(ErrorMessages.SaveChangesFailedError);
    }
}
