/*
 * Stored EventCentreApproval row: one staff decision on a venue, by whom, when and why.
 */
using Lanvolio.Utility.Enums;

namespace Lanvolio.Events.Models.Entities;

public class EventCentreApproval
{
    public Guid Id { get; set; }
    public EventCentre EventCenter { get; set; }
    public ApprovalStatus Status { get; set; }
    public DateTime ApprovedAt { get; set; }
    public Guid ApprovedBy { get; set; }
    public string Remark { get; set; }
}
