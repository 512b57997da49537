/*
 * Returns the current user's balance for their non-deleted wallet. The balance is computed inside
 * the database query rather than read from a stored field.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Lanvolio.Application.Payments.Requests.Wallets
{
    public class GetWalletDetailsQuery : IQuery<WalletDetailsDto>
    {
        /// <summary>
        /// The wallet is picked from the current user, not from this value; it only appears in the
        /// not-found message.
        /// </summary>
        public Guid? WalletId { get; set; }

        public class Handler : IQueryHandler<GetWalletDetailsQuery, WalletDetailsDto>
        {
            private readonly ILanvolioContext _context;
            private readonly ICurrentUserProvider CurrentUser;

            public Handler(ILanvolioContext context, ICurrentUserProvider currentUser)
            {
                _context = context;
                CurrentUser = currentUser;
            }

            public async Task<IResult<WalletDetailsDto>> Handle(GetWalletDetailsQuery request, CancellationToken cancellationToken)
            {
                var wallet = await _context.Wallets.Where(x => x.UserId == CurrentUser.GetUserId() 
                                        && !x.IsDeleted)
                    .Select(ToWallet())
                    .FirstOrDefaultAsync();
                
                // This local function is declared after its use. It returns an expression tree so
                // that EF Core can translate the balance sum into SQL as a subquery of the wallet
                // select.
                Expression<Func<Wallet, WalletDetailsDto>> ToWallet()
                {
                    // Balance sums the wallet's non-deleted transactions, subtracting DT rows and
                    // adding every other DrCr value, with a null amount counted as zero. For
                    // example, CR 500, CR 200 and DT 150 give 550. Currency is fixed to NGN.
                    return p => new WalletDetailsDto()
                    {
                        Balance = _context.WalletTransactions
                            .Where(x => x.WalletId == p.Id && !x.IsDeleted && x.Wallet.UserId == p.UserId)
                            .Sum(s => s.DrCr == "DT" ? -1 * (s.Amount ?? 0) : (s.Amount ?? 0)),
                        Currency = "NGN"
                    };
                }

                if (wallet is null) return Result<WalletDetailsDto>.Failure($"Wallet with Id {request.WalletId} not found");
                return Result<WalletDetailsDto>.Success(wallet);
            }
        }
    }
}
