/*
 * A unit of work over one context: a repository per entity type, and one commit for all of them.
 */
using Microsoft.EntityFrameworkCore;

namespace Lanvolio;

public interface IUnitOfWork<out TContext> where TContext : DbContext
{
    TContext Context { get; }
    IRepository<T> Repository<T>() where T : class;
    Task<int> CommitAsync(CancellationToken cancellationToken = default);
}

public interface IRepository<T> where T : class
{
    Task AddAsync(T entity);
    ValueTask<T> FindAsync(params object[] keys);
    void Update(T entity);
    void Delete(T entity);
}

public class UnitOfWork<TContext>(TContext context) : IUnitOfWork<TContext> where TContext : DbContext
{
    public TContext Context => context;
    public IRepository<T> Repository<T>() where T : class => new Repository<T>(context.Set<T>());
    public Task<int> CommitAsync(CancellationToken cancellationToken = default) => context.SaveChangesAsync(cancellationToken);
}

public class Repository<T>(DbSet<T> set) : IRepository<T> where T : class
{
    public async Task AddAsync(T entity) => await set.AddAsync(entity);
    public ValueTask<T> FindAsync(params object[] keys) => set.FindAsync(keys);
    public void Update(T entity) => set.Update(entity);
    public void Delete(T entity) => set.Remove(entity);
}
