using Lanvolio.Events.Models.Enums;
using Microsoft.AspNetCore.Http;

namespace Lanvolio.Events.Application.Requests;

public abstract class CreateEventRequest
{
    public string Title { get; set; } = null!;
    public string? Description { get; set; }

    /// <summary>
    /// Venue for the event. This is specified when this is an offline event, since a <c>VenueId</c> was not used.
    /// Using a VenueId is recommended for the event to be able to easily query by state or city.
    /// </summary>
    public string? Venue { get; set; }

    /// <summary>
    /// If this is a physical event, this can be an id to an existing venue in Lanvolio
    /// </summary>
    public Guid? VenueId { get; set; }

    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public FundingType FundingType { get; set; }
    public decimal Amount { get; set; }
    public EventType EventType { get; set; }
    public IFormFile? Image { get; set; }
    public Guid[]? Personas { get; set; }

    /// <summary>
    /// Ticket types can be provided if ticket are to be sold
    /// </summary>
    public EventTicketType[]? TicketTypes { get; set; }
    /// <summary>
    /// Ids of the users to be reminded of this event, requested when this event registration is made
    /// </summary>
    public Guid[]? ContactList { get; set; }

    /// <summary>
    /// Id of the state where this offline event will hold. Used to query events by state
    /// if <c>EventType</c> is <c>Offline</c>
    /// </summary>
    public Guid? StateId { get; set; }

    /// <summary>
    /// Id of the city where this event will take place. Used to query events by city
    /// if <c>EventType</c> is <c>Offline</c>
    /// </summary>
    public Guid? CityId { get; set; }

    /// <summary>
    /// Id of the Local Government where this event will take place. Used to query events by LGA
    /// if <c>EventType</c> is <c>Offline</c>
    /// </summary>
    public Guid? LgaId { get; set; }


    /// <summary>
    /// The number of free tickets admin is giving out for this event (e.g. for sponsors)
    /// </summary>
    public int NumberOfTickets { get; set; }

    /// <summary>
    /// The type of coverage the customer selected for advertising for this event, if
    /// they opted for <c>Advertise to a wider audience</c>
    /// </summary>
    public int? AdCoverageTypeId { get; set; }
    /// <summary>
    /// The payment type the customer selected for advertising for this event, if
    /// they opted for <c>Advertise to a wider audience</c>
    /// </summary>
    public int? AdPaymentTypeId { get; set; }

    public class EventTicketType
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
        public decimal Amount { get; set; }
        public string? Description { get; set; }
    }
}
