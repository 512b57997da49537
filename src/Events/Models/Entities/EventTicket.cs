/*
 * Stored EventTicket row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventTicket
{
    public Guid Id { get; set; }
}
