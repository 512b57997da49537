/*
 * Stored PaymentProviderConfiguration row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class PaymentProviderConfiguration
{
    public Guid Id { get; set; }
}
