/*
 * Defines a MediatR notification carrying the buy command, the resulting TicketPurchase and the
 * user. It also defines a record wrapping purchase info.
 */
using MediatR;
using Lanvolio.Utility;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Models.Payments.DTO;

namespace Lanvolio.Payments.Application.Requests.Tickets;
public record TicketPurchasedEvent : INotification
{
    public BuyEventTicketCommand Command { get; init; }
    public TicketPurchase Ticket { get; init; }
    public UserIdentity User { get; init; }
}

public record TicketPurchaseEvent
{
    public TicketPurchaseInfo purchaseInfo { get; init; }
}
