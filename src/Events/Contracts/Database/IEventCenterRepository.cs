/*
 * Checks and stores event centre types over the one database context.
 */
using System.Linq.Expressions;
using Lanvolio.Events.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Contracts.Database;

public interface IEventCenterRepository
{
    /// <summary>
    /// The predicate is run as a database query, not against loaded objects.
    /// </summary>
    Task<bool> AnyAsync(Expression<Func<EventCentreType, bool>> predicate);
    void Add(EventCentreType type);
    Task<int> SaveAllAsync();
}

public class EventCenterRepository(MainDbContext db) : IEventCenterRepository
{
    public Task<bool> AnyAsync(Expression<Func<EventCentreType, bool>> predicate) => db.EventCentreTypes.AnyAsync(predicate);
    /// <summary>
    /// Add only tracks the new type; nothing is written until SaveAllAsync, which returns the
    /// number of rows written.
    /// </summary>
    public void Add(EventCentreType type) => db.EventCentreTypes.Add(type);
    public Task<int> SaveAllAsync() => db.SaveChangesAsync();
}
