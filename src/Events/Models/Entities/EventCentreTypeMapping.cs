/*
 * Stored EventCentreTypeMapping row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreTypeMapping
{
    public Guid Id { get; set; }
}
