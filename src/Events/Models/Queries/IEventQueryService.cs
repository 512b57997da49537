/*
 * Reads that creating an event needs: the personas and the venue it names, and the created event
 * as a DTO.
 */
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Models.Queries;

public interface IEventQueryService
{
    /// <summary>The personas of the ids, or null when an id is unknown.</summary>
    Task<List<Persona>> GetPersonas(Guid[] ids);
    Task<EventCentre> GetVenue(Guid id);
    Task<EventDto> GetEventDto(Guid id);
}

public class EventQueryService(MainDbContext db) : IEventQueryService
{
    public async Task<List<Persona>> GetPersonas(Guid[] ids)
    {
        var personas = await db.Personas.Where(x => ids.Contains(x.Id)).ToListAsync();
        return personas.Count == ids.Distinct().Count() ? personas : null;
    }

    public Task<EventCentre> GetVenue(Guid id) => db.EventCentres.FirstOrDefaultAsync(x => x.Id == id);
    public Task<EventDto> GetEventDto(Guid id) => db.Events.Where(x => x.Id == id).ProjectTo<Event, EventDto>().FirstOrDefaultAsync();
}
