/*
 * One page of a query: its items with the page number, the page size and the total count.
 */
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Utility.DTO.Results;

public class PaginatedList<T>
{
    public List<T> Items { get; init; } = [];
    public int PageNumber { get; init; }
    public int PageSize { get; init; }
    public int TotalCount { get; init; }
    public int Count => Items.Count;
    public int TotalPages => PageSize <= 0 ? 0 : (TotalCount + PageSize - 1) / PageSize;
}

public class PagedResult<T> : Result<PaginatedList<T>>
{
    public new static PagedResult<T> Success(PaginatedList<T> data) => new() { Succeeded = true, Data = data };
}

public static class PaginatedListExtensions
{
    /// <summary>Counts the query, then reads the page; pages are numbered from 1.</summary>
    public static async Task<PaginatedList<T>> ToPaginatedListAsync<T>(this IQueryable<T> query, int pageNumber, int pageSize)
    {
        pageNumber = Math.Max(pageNumber, 1);
        var count = await query.CountAsync();
        var items = await query.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync();
        return new PaginatedList<T> { Items = items, PageNumber = pageNumber, PageSize = pageSize, TotalCount = count };
    }

    public static PagedResult<T> ToPagedResult<T>(this PaginatedList<T> list) => PagedResult<T>.Success(list);
}
