/*
 * Stored PaymentProvider row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class PaymentProvider
{
    public Guid Id { get; set; }
}
