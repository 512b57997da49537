/*
 * A unit of work over one context: a repository per entity type, and one commit for all of them.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio;

/// <summary>
/// Handlers get repositories and the commit from one object, so all their changes go to the context
/// behind it.
/// </summary>
public interface IUnitOfWork<out TContext> where TContext : DbContext
{
    TContext Context { get; }
    /// <summary>
    /// Each call builds a new Repository&lt;T&gt; over the same context, so changes made through
    /// any of them are written by a single CommitAsync.
    /// </summary>
    IRepository<T> Repository<T>() where T : class;
    /// <summary>
    /// Returns the number of entries written; nothing reaches the database before this call unless
    /// AddAsync was asked to save.
    /// </summary>
    Task<int> CommitAsync(CancellationToken cancellationToken = default);
}

public interface IRepository<T> where T : class
{
    /// <summary>Adds the entity, saving at once when asked.</summary>
    Task<T> AddAsync(T entity, bool save = false);
    ValueTask<T> FindAsync(params object[] keys);
    Task<T> FindAsync(Expression<Func<T, bool>> predicate);
    Task<T> GetAsync(Guid id);
    Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate);
    Task<bool> AnyAsync(Expression<Func<T, bool>> predicate);
    void Update(T entity);
    void Delete(T entity);
}

public class UnitOfWork<TContext>(TContext context) : IUnitOfWork<TContext> where TContext : DbContext
{
    public TContext Context => context;
    public IRepository<T> Repository<T>() where T : class => new Repository<T>(context);
    public Task<int> CommitAsync(CancellationToken cancellationToken = default) => context.SaveChangesAsync(cancellationToken);
}

public class Repository<T>(DbContext context) : IRepository<T> where T : class
{
    /// <summary>
    /// Read from the context on each use rather than held in a field.
    /// </summary>
    private DbSet<T> set => context.Set<T>();

    public async Task<T> AddAsync(T entity, bool save = false)
    {
        await set.AddAsync(entity);
        // With save true the whole context is saved, not just this entity, so any other pending
        // changes are written too.
        if (save) await context.SaveChangesAsync();
        return entity;
    }

    /// <summary>
    /// Looks at tracked entities first and queries the database only when none has the key; yields
    /// null when nothing matches.
    /// </summary>
    public ValueTask<T> FindAsync(params object[] keys) => set.FindAsync(keys);
    /// <summary>
    /// Despite the name this runs a query: the first match, or null when there is none.
    /// </summary>
    public Task<T> FindAsync(Expression<Func<T, bool>> predicate) => set.FirstOrDefaultAsync(predicate);
    /// <summary>
    /// Same key lookup as FindAsync, with a single Guid key.
    /// </summary>
    public async Task<T> GetAsync(Guid id) => await set.FindAsync(id);
    /// <summary>
    /// Null when no row matches; throws when more than one does.
    /// </summary>
    public Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate) => set.SingleOrDefaultAsync(predicate);
    public Task<bool> AnyAsync(Expression<Func<T, bool>> predicate) => set.AnyAsync(predicate);
    /// <summary>
    /// Update and Delete only mark the entity in the change tracker; the database changes on the
    /// next save.
    /// </summary>
    public void Update(T entity) => set.Update(entity);
    public void Delete(T entity) => set.Remove(entity);
}
