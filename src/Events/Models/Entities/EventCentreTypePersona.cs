/*
 * Stored EventCentreTypePersona row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreTypePersona
{
    public Guid Id { get; set; }
}
