/*
 * The repositories over the one database context, named by what they hold, and one commit for
 * all of them.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Users.Application.Contracts.Repository.Users;
using Lanvolio.Users.Contracts.Database;
using Lanvolio.Users.Data;
using Lanvolio.Utility.DTO.Results;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Contracts.Repository.Util;

/// <summary>
/// Handlers take this one interface and reach every repository through it; both save methods commit
/// through IApplicationDbContext.
/// </summary>
public interface IUnitOfWork
{
    IUserRepository UserRepository { get; }
    IPersonaRepository PersonaRepository { get; }
    IRepository<Event> EventRepository { get; }
    IRepository<EventReaction> EventReactionRepository { get; }
    IRepository<EventRating> EventMetricsRepository { get; }
    IRepository<EventCentre> EventCentreRepository { get; }
    IRepository<EventCentreRating> EventCentreMetricsRepository { get; }
    IRepository<TicketInvite> InviteeRepository { get; }
    IRepository<Ticket> TicketRepository { get; }
    IRepository<EventReminder> EventReminderRepository { get; }
    IRepository<Address> AddressRepository { get; }
    IRepository<Payment> Payment { get; }
    IRepository<TicketPurchase> TicketPurchase { get; }
    Task<int> SaveChangesAsync();
    Task<CommitResult> CommitAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// UserRepository and PersonaRepository are injected. The other repositories are built by the
/// generic unit of work over MainDbContext on every property read, so reading EventRepository twice
/// gives two wrappers over the same context.
/// </summary>
public class UnitOfWork(IApplicationDbContext db, IUserRepository userRepository, IPersonaRepository personaRepository,
    IUnitOfWork<MainDbContext> work) : IUnitOfWork
{
    public IUserRepository UserRepository => userRepository;
    public IPersonaRepository PersonaRepository => personaRepository;
    public IRepository<Event> EventRepository => work.Repository<Event>();
    public IRepository<EventReaction> EventReactionRepository => work.Repository<EventReaction>();
    public IRepository<EventRating> EventMetricsRepository => work.Repository<EventRating>();
    public IRepository<EventCentre> EventCentreRepository => work.Repository<EventCentre>();
    public IRepository<EventCentreRating> EventCentreMetricsRepository => work.Repository<EventCentreRating>();
    public IRepository<TicketInvite> InviteeRepository => work.Repository<TicketInvite>();
    public IRepository<Ticket> TicketRepository => work.Repository<Ticket>();
    public IRepository<EventReminder> EventReminderRepository => work.Repository<EventReminder>();
    public IRepository<Address> AddressRepository => work.Repository<Address>();
    public IRepository<Payment> Payment => work.Repository<Payment>();
    public IRepository<TicketPurchase> TicketPurchase => work.Repository<TicketPurchase>();
    /// <summary>
    /// Saves with no cancellation token and lets a DbUpdateException reach the caller; CommitAsync
    /// is the form that turns that failure into a result.
    /// </summary>
    public Task<int> SaveChangesAsync() => db.SaveChangesAsync(default);

    public async Task<CommitResult> CommitAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            // SaveChangesAsync returns a count of written entries, which is never negative. Any
            // save that completes therefore counts as success, including one that wrote zero rows.
            return new CommitResult(await db.SaveChangesAsync(cancellationToken) >= 0);
        }
        catch (DbUpdateException e)
        {
            // Only DbUpdateException is caught. The inner exception's message is preferred, since
            // it holds the provider's error, and the outer message is used only when there is
            // none. Cancellation and all other exceptions propagate.
            return new CommitResult(false, ErrorType.DATABASE, e.InnerException?.Message ?? e.Message);
        }
    }
}
