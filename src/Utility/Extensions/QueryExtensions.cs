/*
 * Query helpers of the handlers: projections to DTOs through the program's mappings, upserts of a row keyed by a foreign id, the caller's rows, and a save count read as
 * (saved, count).
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Utility.Extensions;

public static class Mapping
{
    /// <summary>The mapper of the request in flight.</summary>
    public static IMapper Mapper => HandlerBase.Services.Value!.GetRequiredService<IMapper>();
}

public static class QueryExtensions
{
    public static IQueryable<TDto> ProjectTo<TSource, TDto>(this IQueryable<TSource> query) =>
        query.ProjectTo<TDto>(Mapping.Mapper.ConfigurationProvider);

    public static Task<List<TDto>> ProjectToListAsync<TSource, TDto>(this IQueryable<TSource> query) =>
        query.ProjectTo<TSource, TDto>().ToListAsync();

    public static Task<TDto> ProjectToFirstOrDefaultAsync<TSource, TDto>(this IQueryable<TSource> query) =>
        query.ProjectTo<TSource, TDto>().FirstOrDefaultAsync();

    public static Task<PaginatedList<TDto>> ProjectToPaginatedListAsync<TSource, TDto>(this IQueryable<TSource> query, int page, int pageSize) =>
        query.ProjectTo<TSource, TDto>().ToPaginatedListAsync(page, pageSize);

    public static IQueryable<EventComment> OwnedBy(this IQueryable<EventComment> query, UserIdentity claims) =>
        query.Where(x => x.CommentBy == claims.Id);

    public static IQueryable<EventReaction> ReactionOf(this IQueryable<EventReaction> query, Guid eventId, ReactionType type, Guid userId) =>
        query.Where(x => x.EventId == eventId && x.ReactionType == type && x.UserId == userId);

    /// <summary>Changes the row that matches, or adds the one the factory makes.</summary>
    public static async Task UpsertForeignPropertyAsync<T>(this DbSet<T> set, Guid foreignId, Func<T, T> update, Func<T> create,
        System.Linq.Expressions.Expression<Func<T, bool>> match) where T : class
    {
        var row = await set.FirstOrDefaultAsync(match);
        if (row is null) set.Add(create());
        else update(row);
    }

    public static void Deconstruct(this int count, out bool isSaved, out int saved) => (isSaved, saved) = (count > 0, count);
}
