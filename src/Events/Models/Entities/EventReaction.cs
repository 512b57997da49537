/*
 * Stored EventReaction row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventReaction
{
    public Guid Id { get; set; }
}
