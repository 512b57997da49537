/*
 * What every context offers: its sets by type and saving, optionally publishing a notification
 * once the save has been written.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Utility.Extensions;

public interface IDbContext
{
    DbSet<TEntity> Set<TEntity>() where TEntity : class;
    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    Task<int> SaveChangesAsync(INotification notification, CancellationToken cancellationToken = default);
}
