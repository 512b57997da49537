/*
 * Stored EventCentre row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentre
{
    public Guid Id { get; set; }
}
