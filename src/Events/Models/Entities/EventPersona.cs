/*
 * Stored EventPersona row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventPersona
{
    public Guid Id { get; set; }
}
