/*
 * Credits the caller's wallet with a payment they started earlier, identified by its reference.
 * The handler loads the caller's non-deleted wallet and the caller's payment with that reference.
 * If a wallet transaction already uses the reference, it returns success without changes.
 * Otherwise it asks the payment provider to confirm the reference and amount. Only after
 * confirmation is a wallet transaction added and saved together with a WalletCreditedEvent.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Application.Services;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Payments.Requests.Wallets
{
    public class CreditWalletCommand : Command
    {
        public string ReferenceNo { get; set; }

        public class Handler : CommandHandler<CreditWalletCommand>
        {
            private readonly IPaymentProviderFactory _paymentProviderFactory;

            public Handler(ILanvolioContext context, ICurrentUserProvider currentUserProvider, IPaymentProviderFactory paymentProviderFactory) : base(context, currentUserProvider)
            {
                _paymentProviderFactory = paymentProviderFactory;
            }

            public override async Task<IResult> Handle(CreditWalletCommand request, CancellationToken cancellationToken)
            {
                request.Authorize(IfAddCommand());

                var wallet = await _context.Wallets.FirstOrDefaultAsync(x => x.UserId == CurrentUser.GetUserId() && !x.IsDeleted);

                if (wallet == null) return Result.Failure("wallet was not found");

                var creditedPayment = await _context.Payments.FirstOrDefaultAsync(x => x.Reference == request.ReferenceNo
                                        && x.UserId == CurrentUser.GetUserId()
                                        );
                if (creditedPayment == null) return Result.Failure("Payment not found or does not belong to user");

                if (wallet.UserId != creditedPayment.UserId)
                {
                    return Result.Failure("Payment does not belong to the current user.");
                }

                // This reference check makes repeat calls return early. A second credit for
                // PMT1005 finds the first transaction and returns success without calling the
                // provider or adding another row.
                var isFound = await _context.WalletTransactions.AnyAsync(x => x.ReferenceNo == creditedPayment.Reference);

                if (isFound) return Result.Success();

                var paymentProvider = _paymentProviderFactory.GetProvider("paystack");
                // Confirmation uses the amount stored on the payment, since the command carries
                // none. The credited value is therefore the one recorded when funding began.
                var isPaymentValid = await paymentProvider.IsPaymentValid(creditedPayment.Reference, creditedPayment.Amount);

                if (!isPaymentValid) return Result.Failure("Payment has not been confirmed");

                // The balance query treats DrCr "CR" as a positive entry; only "DT" rows are
                // subtracted.
                var transaction = new WalletTransaction
                {
                    Amount = creditedPayment.Amount,
                    WalletId = wallet.Id,
                    DrCr = "CR",
                    TransactionType = Constants.WalletTransactionType.Credit,
                    ReferenceNo = request.ReferenceNo,
                };

                _context.WalletTransactions.Add(transaction);

                await _context.SaveChangesAsync(new WalletCreditedEvent(request, creditedPayment.Amount, DateTime.UtcNow, User.GetIdentity()), cancellationToken);
                return Result.Success();
            }

            
        }

        public record WalletCreditedEvent(CreditWalletCommand Command, decimal Amount, DateTime DateCredited, UserIdentity User) : INotification;
    }
}
