/*
 * Returns one page of payment history, filtered by an optional date range and user. The handler
 * passes the whole query to the payment view service and wraps the page in a success result. Any
 * exception is logged and turned into an error result instead of propagating.
 */
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Payments.Models.Entities;
using Microsoft.Extensions.Logging;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Payments.Application.Contracts.Services.View;

namespace Lanvolio.Payments.Application.Requests.Payments;
public partial class GetPaymentHistoryQuery : IPaginatedQuery<PaginatedList<PaymentHistoryDto>>
{
    /// <summary>
    /// Null filter values are passed to the view service inside the query unchanged.
    /// </summary>
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    public Guid? UserId { get; set; }

    /// <summary>
    /// Page and PageSize fall back to _paginationOptions when the caller leaves them unset.
    /// </summary>
    public int Page { get; set; } = _paginationOptions.DefaultPageNo;
    public int PageSize { get; set; } = _paginationOptions.DefaultPageSize;

    public partial class Handler : IPaginatedQueryHandler<GetPaymentHistoryQuery, PaginatedList<PaymentHistoryDto>>
    {
        public async Task<IResult<PaginatedList<PaymentHistoryDto>>> Handle(GetPaymentHistoryQuery request, CancellationToken cancellationToken)
        {
            try
            {
                return Result.Success(await _paymentViewService.GetPaymentHistoryPageAsync(request));
            }
            catch(Exception e)
            {
                // The exception is logged here, and the caller gets only the generic message
                // below.
                _logger.GetPaymentHistoryException(e);
                return Result.Error<PaginatedList<PaymentHistoryDto>>("Unable to get payment history");
            }    
        }
    }
}
