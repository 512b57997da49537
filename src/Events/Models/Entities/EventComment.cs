/*
 * Stored EventComment row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventComment
{
    public Guid Id { get; set; }
}
