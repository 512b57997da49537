/*
 * Stored EventTicket row: a ticket type of an event, with its price and how many there are.
 */
using Lanvolio.Utility.DTO.Results;

namespace Lanvolio.Events.Models.Entities;

public class EventTicket
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public Event Event { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public decimal Amount { get; set; }
    public int Quantity { get; set; }
    public bool IsActive { get; set; }
    public DateTime? DateUpdated { get; set; }

    /// <summary>
    /// Id and Quantity are left at their defaults and DateUpdated stays null until UpdateDetails
    /// runs.
    /// </summary>
    public static Result<EventTicket> New(Guid eventId, string name, string description, decimal amount, bool isActive) =>
        Result.Success(new EventTicket { EventId = eventId, Name = name, Description = description, Amount = amount, IsActive = isActive });

    /// <summary>
    /// Stamps DateUpdated with local time. EventId and IsActive are not changed.
    /// </summary>
    public void UpdateDetails(string name, int quantity, decimal amount, string description) =>
        (Name, Quantity, Amount, Description, DateUpdated) = (name, quantity, amount, description, DateTime.Now);
}
