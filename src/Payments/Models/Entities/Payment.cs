/*
 * Stored Payment row: a payment started with a provider, found again by its reference.
 */
using Lanvolio.Payments.Models.Enums;

namespace Lanvolio.Payments.Models.Entities;

public class Payment
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public decimal Amount { get; set; }
    public string Reference { get; set; }
    public PaymentType PaymentType { get; set; }
    public PaymentStatus Status { get; set; }
    public DateTime DateCreated { get; set; } = DateTime.UtcNow;
    public DateTime? CanceledAt { get; set; }
    public string CancelNotes { get; set; }
}
