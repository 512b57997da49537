/*
 * Starts funding the caller's wallet by recording a Payment with a generated reference and asking
 * the payment provider for a URL where the client pays. The same reference is later sent to
 * CreditWalletCommand, which confirms it with the provider and credits the wallet. The caller must
 * have a non-deleted wallet; otherwise nothing is added and a failure is returned.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Application.Services;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Payments.Application.Services;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Payments.Requests.Wallets
{
    public class FundMyWalletCommand : Command<FundWalletResponse>
    {
        public decimal Amount { get; set; }

        public class Handler : CommandHandler<FundMyWalletCommand, FundWalletResponse>
        {
            private readonly IAppConfigurationService _configurationService;
            private readonly IPaymentProviderFactory _paymentProviderFactory;

            public Handler(ILanvolioContext context, ICurrentUserProvider currentUserProvider, IAppConfigurationService configurationService, IPaymentProviderFactory paymentProviderFactory) : base(context, currentUserProvider)
            {
                _configurationService = configurationService;
                _paymentProviderFactory = paymentProviderFactory;
            }

            public override async Task<IResult<FundWalletResponse>> Handle(FundMyWalletCommand request, CancellationToken cancellationToken)
            {
                request.Authorize(IfAddCommand());

                var wallet = await _context.Wallets.FirstOrDefaultAsync(x=> x.UserId == CurrentUser.GetUserId() && !x.IsDeleted);

                if(wallet == null) return Result.Failure<FundWalletResponse>("wallet was not found");

                var paymentProvider = _paymentProviderFactory.GetProvider("paystack");
                // The reference is the text PMT followed by the integer read from configuration
                // under ConfigConstants.PaymentRef. A stored value of 1005 gives PMT1005, and 1006 is
                // stored with the payment for the next funding.
                var paymentRef = await _configurationService.GetConfigurationValueAsync<int>(ConfigConstants.PaymentRef, "1000");

                var refId = "PMT" + paymentRef;

                var payment = new Payment
                {
                    Amount = request.Amount,
                    UserId = CurrentUser.GetUserId(),
                    Reference = refId
                };

                _context.Payments.Add(payment);
                await _configurationService.SetConfigurationValueAsync(ConfigConstants.PaymentRef, (paymentRef + 1).ToString());

                // Missing profile values are replaced with default!, which for a string is null,
                // so the provider can receive null names or a null phone number.
                var paymentInfo = new Models.Payments.DTO.PaymentDetailsParam
                {
                    Email = CurrentUser.GetEmail() ?? default!,
                    FirstName = CurrentUser.GetFirstName() ?? default!,
                    LastName = CurrentUser.GetLastName() ?? default!,
                    PhoneNo = CurrentUser.GetPhoneNumber() ?? default!,
                    Amount = request.Amount,
                    PaymentRef = refId
                };

                var url = await paymentProvider.GetPaymentUrl(paymentInfo);

                // The payment row and the next reference added above are saved only after the provider
                // returns a URL, so if GetPaymentUrl throws, neither is stored.
                await _context.SaveChangesAsync(cancellationToken);

                var response = new FundWalletResponse
                {
                    Amount = request.Amount,
                    PaymentUrl = url,
                    Reference = refId,
                    WalletId = wallet.Id
                };
                
                return Result<FundWalletResponse>.Success(response);
            }
        }
    }

    /// <summary>
    /// Returned to the client: the provider URL to open, the amount and reference of the new
    /// payment, and the id of the wallet it is meant for.
    /// </summary>
    public record FundWalletResponse
    {
        public string PaymentUrl { get; init; }
        public decimal Amount { get; init; }
        public string Reference { get; init; }
        public Guid  WalletId { get; set; }
    }
}
