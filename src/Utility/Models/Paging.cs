/*
 * One page of a query: pages are numbered from 1.
 */
namespace Lanvolio.Utility.Models;

public static class Paging
{
    public static IQueryable<T> Paginate<T>(this IQueryable<T> query, int page, int pageSize) =>
        query.Skip((Math.Max(page, 1) - 1) * pageSize).Take(pageSize);
}
