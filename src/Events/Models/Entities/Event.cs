/*
 * Stored Event row: what, when and where, its tickets and counters, and the notifications it has
 * gathered for the handlers to publish.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Lanvolio.Events.Models.Enums;
using Lanvolio.Security.Enum;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Events.Models.Entities;

public class Event
{
    /// <summary>
    /// Notifications gathered until PopDomainEvents hands them out.
    /// </summary>
    private readonly List<INotification> domainEvents = [];

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    /// <summary>
    /// Defaults to the local time at construction.
    /// </summary>
    public DateTime DateCreated { get; set; } = DateTime.Now;
    public string Venue { get; set; }
    public string Address { get; set; }
    public Guid? StateId { get; set; }
    public Guid? CityId { get; set; }
    public Guid? LgaId { get; set; }
    public FundingType FundingType { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Create derives IsTicketBased from this count.
    /// </summary>
    public int TicketTypeCount { get; set; }
    public EventType Type { get; set; }
    public string BannerImageUri { get; set; }
    public Guid? EventCentreId { get; set; }
    public EventCentre EventCentre { get; set; }
    public bool IsActive { get; set; } = true;
    public bool IsDeleted { get; set; }
    public bool IsPublic { get; set; } = true;
    public bool IsSponsored { get; set; }
    public bool IsTicketBased { get; set; }
    public Guid? ReactionPackageId { get; set; }
    public EventStatus Status { get; set; }
    public string StatusReason { get; set; }
    public string StatusRemark { get; set; }
    public Guid? GroupClassId { get; set; }
    public Guid? AddressId { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public int MinAge { get; set; }
    public int? MaxAttendees { get; set; }
    public bool IsToBeRepeated { get; set; }
    public string PrivacySetting { get; set; }
    public string Password { get; set; }
    public string Currency { get; set; }
    public decimal TicketPrice { get; set; }
    public decimal? TicketDiscountPrice { get; set; }
    public int? TotalTickets { get; set; }
    public int? RemainingTicketCount { get; set; }
    public int NumberOfLikes { get; set; }
    public double Rating { get; set; }
    public ICollection<EventTicket> Tickets { get; set; } = [];

    /// <summary>
    /// Always returns Success and checks nothing, such as the order of the dates. A count of 0
    /// gives IsTicketBased false; a count of 3 gives true.
    /// </summary>
    public static Result<Event> Create(Guid id, string title, string description, DateTime startDate, DateTime endDate,
        string venue, Guid? stateId, Guid? cityId, Guid? lgaId, FundingType fundingType, decimal amount,
        int ticketTypeCount, EventType type, string imageUrl) => Result.Success(new Event
    {
        Id = id, Name = title, Description = description, StartDate = startDate, EndDate = endDate, Venue = venue,
        StateId = stateId, CityId = cityId, LgaId = lgaId, FundingType = fundingType, Amount = amount,
        TicketTypeCount = ticketTypeCount, IsTicketBased = ticketTypeCount > 0, Type = type, BannerImageUri = imageUrl
    });

    /// <summary>Moves the event to the given status when the state rules allow it.</summary>
    public Task<(bool, string)> UpdateStatus(IState state, TicketStatus status, string reason, string remark)
    {
        // Only CANCELLED maps to Cancelled; every other ticket status asks for Upcoming.
        var next = status == TicketStatus.CANCELLED ? EventStatus.Cancelled : EventStatus.Upcoming;
        // On refusal nothing changes and the message names both statuses, as in "A Cancelled event
        // cannot become Upcoming".
        if (!state.CanMove(Status, next)) return Task.FromResult((false, $"A {Status} event cannot become {next}"));
        (Status, StatusReason, StatusRemark) = (next, reason, remark);
        // Status, reason and remark are set only in memory; saving is left to the caller.
        return Task.FromResult((true, (string)null));
    }

    /// <summary>
    /// EventRepository.Delete adds an EventDeletedEvent here before removing the event.
    /// </summary>
    public void AddDomainEvent(INotification notification) => domainEvents.Add(notification);

    public IEnumerable<INotification> PopDomainEvents()
    {
        // Copies the list before clearing it, so the returned events survive the Clear. A second
        // call returns nothing until more events are added.
        var events = domainEvents.ToList();
        domainEvents.Clear();
        return events;
    }
}
