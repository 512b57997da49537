/*
 * Stand-in for the outside payment gateway ("paystack"): answers a checkout URL under the
 * program's BaseUrl built from the payment's own reference and amount, and answers every payment
 * as unpaid.
 */
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Application.Services;
using Lanvolio.Utility;
using Microsoft.Extensions.Options;

namespace Lanvolio.Stubs;

public class CheckoutPaymentProvider(IOptions<AppConfig> config) : IPaymentProvider
{
    public string Name => "paystack";

    public Task<bool> IsPaymentValid(string referenceNo, decimal amount) => Task.FromResult(false);

    public Task<string> GetPaymentUrl(PaymentDetailsParam paymentInfo) =>
        Task.FromResult($"{config.Value.BaseUrl}/checkout/{Uri.EscapeDataString(paymentInfo.PaymentRef)}?amount={paymentInfo.Amount}");
}
