/*
 * Stored EventCentreType row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreType
{
    public Guid Id { get; set; }
}
