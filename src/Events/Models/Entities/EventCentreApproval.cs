/*
 * Stored EventCentreApproval row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreApproval
{
    public Guid Id { get; set; }
}
