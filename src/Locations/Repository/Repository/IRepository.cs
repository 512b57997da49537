/*
 * Entity-agnostic data access over the main context. GetAsync throws EntryNotFoundException when
 * nothing matches; RemoveAsync removes the tracked entity with the given id, which GetAsync loads.
 */
using System.Linq.Expressions;
using Lanvolio.Utility.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Locations.Repository.Repository;

public interface IRepository
{
    Task<bool> ExistsAsync<T>(Expression<Func<T, bool>> predicate) where T : class;
    Task AddAsync<T>(T entity) where T : class;
    Task<T> GetAsync<T>(Expression<Func<T, bool>> predicate) where T : class;
    IQueryable<T> GetAllAsync<T>(Expression<Func<T, bool>> predicate) where T : class;
    Task RemoveAsync(Guid id);
    void UpdateModel<T>(T entity) where T : class;
    Task<int> SaveChangesAsync();
}

/// <summary>
/// Every method works on the one scoped MainDbContext. AddAsync, RemoveAsync and UpdateModel only
/// change tracked state, and nothing reaches the database until SaveChangesAsync.
/// </summary>
public class Repository(MainDbContext context) : IRepository
{
    public Task<bool> ExistsAsync<T>(Expression<Func<T, bool>> predicate) where T : class => context.Set<T>().AnyAsync(predicate);

    public async Task AddAsync<T>(T entity) where T : class => await context.Set<T>().AddAsync(entity);

    /// <summary>
    /// FirstOrDefaultAsync gives null when nothing matches, and the ?? turns that into an exception
    /// that names the type, e.g. "City not found".
    /// </summary>
    public async Task<T> GetAsync<T>(Expression<Func<T, bool>> predicate) where T : class =>
        await context.Set<T>().FirstOrDefaultAsync(predicate)
        ?? throw new EntryNotFoundException($"{typeof(T).Name} not found");

    /// <summary>
    /// Returns the query unexecuted; the filter runs in the database only when the caller
    /// enumerates or awaits it.
    /// </summary>
    public IQueryable<T> GetAllAsync<T>(Expression<Func<T, bool>> predicate) where T : class => context.Set<T>().Where(predicate);

    public Task RemoveAsync(Guid id)
    {
        // Scans tracked entries of every entity type that has an Id property and takes the first
        // whose current Id equals the Guid; an untracked id throws.
        var entry = context.ChangeTracker.Entries()
            .FirstOrDefault(e => e.Metadata.FindProperty("Id") != null && Equals(e.Property("Id").CurrentValue, id))
            ?? throw new EntryNotFoundException($"No entry with id {id}");
        // Marking the entry Deleted issues the DELETE at the next SaveChangesAsync.
        entry.State = EntityState.Deleted;
        return Task.CompletedTask;
    }

    public void UpdateModel<T>(T entity) where T : class => context.Set<T>().Update(entity);

    public Task<int> SaveChangesAsync() => context.SaveChangesAsync();
}
