/*
 * Stored EventReminder row: when, and how often, to remind of an event.
 */
using Lanvolio.Utility.DTO.Results;

namespace Lanvolio.Events.Models.Entities;

public class EventReminder
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public Guid? UserId { get; set; }
    public int Interval { get; set; }
    public TimeSpan StartTime { get; set; }
    public TimeSpan StopTime { get; set; }

    public static Result<EventReminder> Create(Guid eventId, Guid userId) => Result.Success(new EventReminder { EventId = eventId, UserId = userId });
}
