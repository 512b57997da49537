/*
 * Stored EventCentreRating row: one value given to a metric of an event centre.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreRating
{
    public Guid Id { get; set; }
    public Guid EventCentreId { get; set; }
    public string MetricName { get; set; }
    public double MetricValue { get; set; }
}
