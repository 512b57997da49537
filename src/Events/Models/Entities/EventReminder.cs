/*
 * Stored EventReminder row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventReminder
{
    public Guid Id { get; set; }
}
