/*
 * The halves of the payment handlers that hold what they are given: the unit of work, the
 * payment channels and providers, the event prices and the payment views. A purchase is confirmed
 * only when the provider finds it paid.
 */
using Lanvolio.Events.Services;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Application.Contracts.Services.View;
using Lanvolio.Payments.Application.Services;
using Lanvolio.Payments.Application.Services.PaymentChannelService;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Utility;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.Extensions.Logging;

namespace Lanvolio.Payments.Application.Requests.Payments
{
    public partial class ConfirmPaymentCommandHandler(IUnitOfWork uow, IPaymentProviderFactory providers)
    {
        private readonly IUnitOfWork _uow = uow;

        /// <summary>
        /// Asks the "paystack" provider whether this reference was paid with exactly this amount,
        /// and only then sets Status to Success. The change is made in memory only and nothing here
        /// saves it, so it lasts only if the caller saves.
        /// </summary>
        private async Task SendShipment(Payment payment)
        {
            // GetProvider takes the last registered provider whose Name is "paystack"; Last with a
            // predicate throws when none matches.
            if (!await providers.GetProvider("paystack").IsPaymentValid(payment.Reference, payment.Amount))
                throw new EntryErrorException("Payment has not been confirmed");
            payment.Status = PaymentStatus.Success;
        }
    }

    public partial class GetEventPaymentDetailsQuery
    {
        public partial class Handler(IEventService _eventService, IPaymentChannelService _paymentChannelManager);
    }

    public partial class GetPaymentHistoryQuery
    {
        /// <summary>
        /// A tuple read as DefaultPageNo 1 and DefaultPageSize 10; being static readonly, it is
        /// built once and shared by every query.
        /// </summary>
        private static readonly (int DefaultPageNo, int DefaultPageSize) _paginationOptions = (1, 10);

        public partial class Handler(IPaymentViewService _paymentViewService, ILogger<Handler> _logger);
    }
}

namespace Lanvolio.Payments.Application.Requests.Tickets
{
    public partial class BuyEventTicketCommandHandler(IUnitOfWork _uow, IPaymentChannelService _paymentProcessor,
        ICurrentUserProvider currentUser, IEventService _eventService)
    {
        /// <summary>
        /// Read through currentUser on each access rather than once, so it gives the identity at
        /// the moment of use.
        /// </summary>
        private UserIdentity _currentUser => currentUser.GetIdentity();
    }

    public partial class ConfirmTicketPurchaseCommandHandler(IUnitOfWork uow, IPaymentProviderFactory providers,
        ICurrentUserProvider currentUser, IPublisher publisher)
    {
        private readonly IUnitOfWork _uow = uow;

        /// <summary>
        /// Runs the same provider check against ReferenceNo and TotalChargeAmount.
        /// TicketPurchasedEvent goes out right after Status changes, before any save, carrying the
        /// purchase and the current identity.
        /// </summary>
        private async Task SendShipment(TicketPurchase ticket)
        {
            if (!await providers.GetProvider("paystack").IsPaymentValid(ticket.ReferenceNo, ticket.TotalChargeAmount))
                throw new EntryErrorException("Payment has not been confirmed");
            ticket.Status = PaymentStatus.Success;
            await publisher.Publish(new TicketPurchasedEvent { Ticket = ticket, User = currentUser.GetIdentity() });
        }
    }
}
