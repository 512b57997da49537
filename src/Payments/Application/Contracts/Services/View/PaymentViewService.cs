/*
 * Pages of the payments made, newest first.
 */
using Lanvolio.Payments.Application.Requests.Payments;
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Services;
using Microsoft.Extensions.Logging;

namespace Lanvolio.Payments.Application.Contracts.Services.View;

public class PaymentHistoryDto
{
    public Guid Id { get; set; }
    public string Reference { get; set; }
    public decimal Amount { get; set; }
    public PaymentType PaymentType { get; set; }
    public PaymentStatus Status { get; set; }
    public DateTime DateCreated { get; set; }
}

public interface IPaymentViewService
{
    Task<PaginatedList<PaymentHistoryDto>> GetPaymentHistoryPageAsync(GetPaymentHistoryQuery query);
}

/// <summary>The given user's payments, or the signed-in user's when none is given.</summary>
public class PaymentViewService(MainDbContext context, ICurrentUserProvider currentUser) : IPaymentViewService
{
    /// <summary>
    /// Returns the query's task unawaited; the database runs it only once ToPaginatedListAsync is
    /// awaited.
    /// </summary>
    public Task<PaginatedList<PaymentHistoryDto>> GetPaymentHistoryPageAsync(GetPaymentHistoryQuery query)
    {
        var userId = query.UserId ?? currentUser.GetUserId();
        // Both date bounds are inclusive, and either may be null to leave that side open, e.g.
        // setting only FromDate lists every payment at or after it.
        return context.Payments.Where(x => x.UserId == userId && (query.FromDate == null || x.DateCreated >= query.FromDate)
                                           && (query.ToDate == null || x.DateCreated <= query.ToDate))
            .OrderByDescending(x => x.DateCreated)
            .Select(x => new PaymentHistoryDto
            {
                Id = x.Id, Reference = x.Reference, Amount = x.Amount, PaymentType = x.PaymentType, Status = x.Status, DateCreated = x.DateCreated
            })
            .ToPaginatedListAsync(query.Page, query.PageSize);
    }
}

public static class PaymentViewLoggerExtensions
{
    /// <summary>
    /// Logs at Error level with the exception attached and a fixed message, so the details of the
    /// failure come from the exception.
    /// </summary>
    public static void GetPaymentHistoryException(this ILogger logger, Exception e) =>
        logger.LogError(e, "Getting the payment history failed");
}
