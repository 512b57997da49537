/*
 * The constructors and helpers of the event centre handlers written as partial classes, and the
 * check that a venue's country, state, LGA and town exist.
 */
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests.Hangouts.Locations;

public partial class CreateEventCenterCommandHandler(MainDbContext dbContext, IMediator mediator) : HandlerBase
{
    private Guid UserId => CurrentUser.GetUserId();

    private Task ValidateLocation(CreateEventCenterCommand r) => dbContext.ValidateLocation(r.CountryId, r.StateId, r.LgaId, r.TownId);
}

public partial class UpdateEventCenterCommandHandler(MainDbContext dbContext)
{
    private Task ValidateLocation(UpdateEventCenterCommand r) => dbContext.ValidateLocation(r.CountryId, r.StateId, r.LgaId, r.TownId);
}

public partial class DeleteEventCenterCommandHandler(MainDbContext dbContext);

public partial class GetEventCentersQuery
{
    public partial class Handler(MainDbContext dbContext) : HandlerBase;
}

public partial class SetEventCenterTypesCommand
{
    public partial class Handler(MainDbContext dbContext);
}

internal static class LocationValidation
{
    /// <summary>Throws EntryNotFoundException when the country, or a given state, LGA or town, does not exist.</summary>
    public static async Task ValidateLocation(this MainDbContext db, Guid countryId, Guid? stateId, Guid? lgaId, Guid? townId)
    {
        if (!await db.Countries.AnyAsync(x => x.Id == countryId)
            || stateId != null && !await db.States.AnyAsync(x => x.Id == stateId)
            || lgaId != null && !await db.Lgas.AnyAsync(x => x.Id == lgaId)
            || townId != null && !await db.Towns.AnyAsync(x => x.Id == townId))
            throw new EntryNotFoundException("Location not found");
    }
}
