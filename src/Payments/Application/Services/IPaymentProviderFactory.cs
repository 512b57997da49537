/*
 * Resolves a payment provider by name; the wallet handlers ask for "paystack".
 */
namespace Lanvolio.Payments.Application.Services
{
    public interface IPaymentProviderFactory
    {
        IPaymentProvider GetProvider(string paymentProvider);
    }
}
