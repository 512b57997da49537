using Lanvolio.Payments.Models.Enums;

namespace Lanvolio.Payments.Models.DTOs;

/// <summary>What a payment is for, handed to IPaymentService to start it.</summary>
public class PaymentData
{
    public decimal Amount { get; set; }
    public string Note { get; set; }
    public string PaymentReference { get; set; }
    public string SuccessPageDescription { get; set; }
    public string SuccessPageTitle { get; set; }
    public PaymentType PaymentType { get; set; }
    public Guid UserId { get; set; }
}
