/*
 * Filters and look-ups on queries: the caller's venues, venues not already at a decision, the
 * first match or a not-found error, and a notification sent without waiting for it.
 */
using System.Linq.Expressions;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Exceptions;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Utility.Extensions;

public static class EventCentreQueryExtensions
{
    public static IQueryable<EventCentre> OwnedBy(this IQueryable<EventCentre> query, UserIdentity claims) =>
        query.Where(x => x.CreatedBy == claims.Id);

    /// <summary>Venues whose latest decision (Pending when none) is not already the given status.</summary>
    public static IQueryable<EventCentre> Approved(this IQueryable<EventCentre> query, ApprovalStatus status) =>
        query.Where(x => x.Approvals.OrderByDescending(a => a.ApprovedAt).Select(a => a.Status).FirstOrDefault() != status);

    public static async Task<T> FirstNotFound<T>(this IQueryable<T> query, string message,
        Expression<Func<T, bool>> predicate, CancellationToken cancellationToken = default) =>
        await query.FirstOrDefaultAsync(predicate, cancellationToken) ?? throw new NotFoundException(message);

    public static Task NotifyAsync(this IPublisher publisher, INotification notification) => publisher.Publish(notification);
}
