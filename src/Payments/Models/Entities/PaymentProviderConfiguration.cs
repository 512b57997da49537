/*
 * Stored PaymentProviderConfiguration row: ties a provider's name to one of its settings.
 */
namespace Lanvolio.Payments.Models.Entities;

public class PaymentProviderConfiguration
{
    public Guid Id { get; set; }
    public string ProviderName { get; set; }
    public PaymentProvider Configuration { get; set; }
}
