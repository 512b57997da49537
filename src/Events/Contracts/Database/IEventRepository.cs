/*
 * Reads and stores events and their ticket types over the one database context; and the event's
 * participants, of whom the ticket handlers read nothing yet.
 */
using Lanvolio.Events.Application.Requests.Events;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Contracts.Database;

public interface IEventRepository
{
    Task<Event> GetByIdAsync(Guid id);
    Task<EventTicket> GetTicketByIdAsync(Guid id);
    Task<List<TicketTypeDto>> GetEventTicketTypesAsync(Guid eventId);
    void Add(Event @event);
    void Update(EventTicket ticket);
    void Delete(Event @event);
    void Delete(EventTicket ticket);
    Task<int> SaveAllAsync();
}

public class EventRepository(MainDbContext db) : IEventRepository
{
    public Task<Event> GetByIdAsync(Guid id) => db.Events.Include(x => x.Tickets).FirstOrDefaultAsync(x => x.Id == id);
    public Task<EventTicket> GetTicketByIdAsync(Guid id) => db.EventTickets.FirstOrDefaultAsync(x => x.Id == id);

    public async Task<List<TicketTypeDto>> GetEventTicketTypesAsync(Guid eventId) =>
        (await db.EventTickets.Where(x => x.EventId == eventId).OrderBy(x => x.Name).ToListAsync()).Select(x => new TicketTypeDto(x)).ToList();

    public void Add(Event @event) => db.Events.Add(@event);
    public void Update(EventTicket ticket) => db.EventTickets.Update(ticket);

    /// <summary>Removes the event and gathers the notification that it is deleted.</summary>
    public void Delete(Event @event)
    {
        @event.AddDomainEvent(new EventDeletedEvent(@event));
        db.Events.Remove(@event);
    }

    public void Delete(EventTicket ticket) => db.EventTickets.Remove(ticket);
    public Task<int> SaveAllAsync() => db.SaveChangesAsync();
}

public interface IParticipantRepository;

public class ParticipantRepository : IParticipantRepository;
