/*
 * Stored EventCentreMedia row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreMedia
{
    public Guid Id { get; set; }
}
