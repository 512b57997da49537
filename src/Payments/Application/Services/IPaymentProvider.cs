/*
 * Contract for an external payment gateway: GetPaymentUrl starts a payment, and IsPaymentValid
 * confirms a reference for a given amount.
 */
using Lanvolio.Models.Payments.DTO;

namespace Lanvolio.Payments.Application.Services
{
    public interface IPaymentProvider
    {
        string Name { get; }

        Task<bool> IsPaymentValid(string referenceNo, decimal amount);
        Task<string> GetPaymentUrl(PaymentDetailsParam paymentInfo);
    }
}
