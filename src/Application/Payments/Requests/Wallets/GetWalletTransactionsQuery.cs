/*
 * Returns one page of the current user's wallet transactions, newest first, as
 * WalletTransactionDto rows. Results are limited to non-deleted transactions in non-deleted
 * wallets owned by the caller. They are then narrowed by the optional filters on the query.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Utility.DTO.Results;

namespace Lanvolio.Application.Payments.Requests.Wallets
{
    public class GetWalletTransactionsQuery : PaginatedQuery<WalletTransactionDto>
    {
        public Guid? WalletId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        /// <summary>
        /// A null filter is ignored. Description matches any transaction whose description contains
        /// the given text, while DrCr must match exactly, e.g. "DT".
        /// </summary>
        public string Description { get; set; }
        public string DrCr { get; set; }

        public class Handler : PaginatedQueryHandler<GetWalletTransactionsQuery, WalletTransactionDto>
        {
            public Handler(ILanvolioContext context, 
                           ICurrentUserProvider currentUser) : base(context, 
                                                    currentUser)
            {
               
            }

            /// <summary>
            /// Filtering, ordering and projection form one query, and paging is applied last, so
            /// page 1 holds the newest matching transactions.
            /// </summary>
            public async override Task<PagedResult<WalletTransactionDto>> Handle(GetWalletTransactionsQuery request, CancellationToken cancellationToken)
            {
                request.Authorize(IfGetQuery());

                // Ownership is checked through the wallet's UserId, so a WalletId that belongs to
                // another user matches nothing and returns none of their rows.
                var data = await _context.WalletTransactions.Where(x => x.Wallet.UserId == CurrentUser.GetUserId()
                                                                   && (request.WalletId == null || x.WalletId == request.WalletId)
                                                                   && (request.Description == null || x.Description.Contains(request.Description))
                                                                   && (request.DrCr == null || x.DrCr == request.DrCr)
                                                                   && (request.FromDate == null || x.DateCreated >= request.FromDate)
                                                                   && (request.ToDate == null || x.DateCreated <= request.ToDate)
                                                                   && !x.IsDeleted && !x.Wallet.IsDeleted)
                    .OrderByDescending(o => o.DateCreated)
                    .Select(x => new WalletTransactionDto
                    {
                        Amount = x.Amount,
                        DrCr = x.DrCr,
                        DateCreated = x.DateCreated,
                        Description = x.Description
                    })
                    .ToPaginatedListAsync(request.PageNumber, request.PageSize);

                return PagedResult<WalletTransactionDto>.Success(data);
            }
        }
    }
}
