/*
 * Stored EventCentreBoostPurchase row: a boost of an event centre, paid under its reference.
 */
using Lanvolio.Payments.Models.Enums;

namespace Lanvolio.Payments.Models.Entities;

public class EventCentreBoostPurchase
{
    public Guid Id { get; set; }
    public Guid EventCentreId { get; set; }
    public Guid CreatedBy { get; set; }
    public int PaymentChannelId { get; set; }
    public Guid? OrganisationId { get; set; }
    public string ReferenceNo { get; set; }
    public PaymentStatus Status { get; set; }
}
