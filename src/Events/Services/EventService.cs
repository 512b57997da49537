/*
 * The price of tickets of one type of an event, for the payment details shown before buying.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Services;

public interface IEventService
{
    Task<EventPaymentDetailDto> GetEventPaymentDetailsAsync(Guid eventId, Guid ticketTypeId, int ticketCount);
}

public class EventService(MainDbContext context) : IEventService
{
    /// <summary>
    /// Both ids must match, so a ticket type that belongs to another event counts as not found. The
    /// event is included so its name can be read.
    /// </summary>
    public async Task<EventPaymentDetailDto> GetEventPaymentDetailsAsync(Guid eventId, Guid ticketTypeId, int ticketCount)
    {
        var ticket = await context.EventTickets.Include(x => x.Event)
                         .FirstOrDefaultAsync(x => x.Id == ticketTypeId && x.EventId == eventId)
                     ?? throw new EntryNotFoundException(ErrorMessages.EVENT_TICKET_NOT_FOUND);
        // TotalAmount is the unit price times the count, so 3 tickets at 2500 give 7500.
        // ticketCount is not checked, and 0 gives a total of 0.
        return new EventPaymentDetailDto
        {
            EventId = eventId, EventName = ticket.Event.Name, TicketTypeId = ticketTypeId, TicketType = ticket.Name,
            UnitPrice = ticket.Amount, TicketCount = ticketCount, TotalAmount = ticket.Amount * ticketCount
        };
    }
}
