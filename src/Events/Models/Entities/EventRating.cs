/*
 * Stored EventRating row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventRating
{
    public Guid Id { get; set; }
}
