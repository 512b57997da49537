/*
 * Stored Event row.
 */
namespace Lanvolio.Events.Models.Entities;

public class Event
{
    public Guid Id { get; set; }
}
