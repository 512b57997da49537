namespace Lanvolio.Payments.Application.Services;

/// <summary>The registered provider of the name; the one registered last wins.</summary>
public class PaymentProviderFactory(IEnumerable<IPaymentProvider> providers) : IPaymentProviderFactory
{
    public IPaymentProvider GetProvider(string paymentProvider) => providers.Last(p => p.Name == paymentProvider);
}
