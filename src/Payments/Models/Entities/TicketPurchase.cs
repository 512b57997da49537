/*
 * Stored TicketPurchase row: tickets of one type bought for an event, under a generated reference.
 */
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Payments.Models.Utils;
using Lanvolio.Users.Models.Entities;

namespace Lanvolio.Payments.Models.Entities;

public class TicketPurchase
{
    public Guid Id { get; set; }
    public User User { get; set; }
    public Guid EventId { get; set; }
    public string Customer { get; set; }
    public Guid TicketTypeId { get; set; }
    public int TicketCount { get; set; }
    public decimal TotalChargeAmount { get; set; }
    public string ReferenceNo { get; set; } = ReferenceUtils.GenerateReferenceNo();
    public PaymentStatus Status { get; set; }
}
