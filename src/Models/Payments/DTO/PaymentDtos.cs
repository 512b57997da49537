/*
 * Carries payment data between handlers, providers and callers: who pays and how much, a
 * purchase's reference, the price breakdown of an event's tickets with the channels to pay by, and
 * a wallet's balance and entries.
 */
using Lanvolio.Payments.Models.Entities;

namespace Lanvolio.Models.Payments.DTO;

/// <summary>The payer and the payment that a provider's checkout is opened for.</summary>
public class PaymentDetailsParam
{
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PhoneNo { get; set; }
    public decimal Amount { get; set; }
    public string PaymentRef { get; set; }
}

public class TicketPurchaseInfo
{
    public string ReferenceNo { get; set; }
}

public class EventPaymentDetailDto
{
    public Guid EventId { get; set; }
    public string EventName { get; set; }
    public Guid TicketTypeId { get; set; }
    public string TicketType { get; set; }
    public decimal UnitPrice { get; set; }
    public int TicketCount { get; set; }
    /// <summary>
    /// Set apart from UnitPrice and TicketCount, since nothing here derives it; e.g. 2 tickets at
    /// 500 need TotalAmount set to 1000 by whoever fills the object.
    /// </summary>
    public decimal TotalAmount { get; set; }
    public List<PaymentChannel> AvailablePaymentChannels { get; set; }
}

public class WalletDetailsDto
{
    public decimal Balance { get; set; }
    public string Currency { get; set; }
}

public class WalletTransactionDto
{
    public decimal? Amount { get; set; }
    public string DrCr { get; set; }
    public DateTime DateCreated { get; set; }
    public string Description { get; set; }
}
