/*
 * Stored EventRating row: one value given to a metric of an event; and what a metric belongs to
 * and measures.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventRating
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public string MetricName { get; set; }
    public double MetricValue { get; set; }
}

public enum MetricType { Event, EventCentre }

public enum MetricName { Rating }
