/*
 * Stored EventCentreRating row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreRating
{
    public Guid Id { get; set; }
}
