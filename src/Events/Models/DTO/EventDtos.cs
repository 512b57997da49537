/*
 * What the event, ticket type and rating option jobs answer, and an event's answer built through
 * the program's mappings.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Events.Models.Enums;
using Lanvolio.Utility.Extensions;

namespace Lanvolio.Events.Models.DTO;

/// <summary>
/// Filled by the Event mapping, either in memory through ToDto or inside a query through ProjectTo.
/// DateCreatedString is never set by either.
/// </summary>
public class EventDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Address { get; set; }
    public string Venue { get; set; }
    public string DateCreatedString { get; set; }
    public DateTime DateStart { get; set; }
    public DateTime DateEnd { get; set; }
    public Guid? EventCentreId { get; set; }
    public string EventCentreName { get; set; }
    public bool IsActive { get; set; }
    public bool IsPublic { get; set; }
    public bool IsSponsored { get; set; }
    public bool IsTicketBased { get; set; }
    public Guid? ReactionPackageId { get; set; }
    public string UserId { get; set; }
    public string BannerImageUri { get; set; }
    public EventType Type { get; set; }
    public EventStatus Status { get; set; }
    public int NumberOfLikes { get; set; }
    public double Rating { get; set; }
}

/// <summary>
/// Copies six values when constructed and exposes them read-only, so later changes to the ticket do
/// not show in the DTO.
/// </summary>
public class TicketTypeDto(EventTicket ticket)
{
    public Guid Id { get; } = ticket.Id;
    public Guid EventId { get; } = ticket.EventId;
    public string Name { get; } = ticket.Name;
    public string Description { get; } = ticket.Description;
    public decimal Amount { get; } = ticket.Amount;
    public int Quantity { get; } = ticket.Quantity;
}

public class RatingOptionDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int Value { get; set; }
    public string Type { get; set; }
}

public static class EventDtoExtensions
{
    /// <summary>
    /// Maps an event that is already loaded, in memory. Since UserId is read from EventCentre, the
    /// venue should be loaded too.
    /// </summary>
    public static EventDto ToDto(this Event @event) => Mapping.Mapper.Map<EventDto>(@event);
}
