/*
 * The one EF Core context over PostgreSQL behind every context name the handlers use. Saving with
 * a notification publishes it once the rows are written.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Users.Models.Entities;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio;

/// <summary>
/// Program also maps ILanvolioContext to this same scoped instance, so that name and
/// IApplicationDbContext share one change tracker per request.
/// </summary>
public class MainDbContext(DbContextOptions<MainDbContext> options, IPublisher publisher) : DbContext(options), Users.Data.IApplicationDbContext
{
    public DbSet<CrewMember> CrewMembers { get; set; }
    public DbSet<Crew> Crews { get; set; }
    public DbSet<RoleMenu> RoleMenus { get; set; }
    public DbSet<RolePermission> RolePermissions { get; set; }
    public DbSet<Role> Roles { get; set; }
    public DbSet<UserFollower> UserFollowers { get; set; }
    public DbSet<UserPasswordResetToken> UserPasswordResetTokens { get; set; }
    public DbSet<UserPersona> UserPersonas { get; set; }
    public DbSet<UserRegistrationConfirmationCode> UserRegistrationConfirmationCodes { get; set; }
    public DbSet<UserRole> UserRoles { get; set; }
    public DbSet<User> Users { get; set; }
    public DbSet<UserToken> UserTokens { get; set; }
    /// <summary>
    /// The property names are the set names that queries use, and some spell Centre as Center, e.g.
    /// EventCenterBoostPurchases holds EventCentreBoostPurchase rows.
    /// </summary>
    public DbSet<EventCentreBoostPurchase> EventCenterBoostPurchases { get; set; }
    public DbSet<Payment> Payments { get; set; }
    public DbSet<PaymentProvider> PaymentProviders { get; set; }
    public DbSet<PaymentProviderConfiguration> PaymentProviderConfigurations { get; set; }
    public DbSet<Wallet> Wallets { get; set; }
    public DbSet<WalletTransaction> WalletTransactions { get; set; }
    public DbSet<TicketPurchase> TicketPurchases { get; set; }
    public DbSet<PaymentChannel> PaymentChannels { get; set; }
    public DbSet<Lanvolio.Application.Services.AppConfiguration> AppConfigurations { get; set; }
    public DbSet<EventAdvertPaymentType> EventAdvertPaymentTypes { get; set; }
    public DbSet<EventAdvertCoverageType> EventAdvertCoverageTypes { get; set; }
    public DbSet<EventComment> EventComments { get; set; }
    public DbSet<City> Cities { get; set; }
    public DbSet<Country> Countries { get; set; }
    public DbSet<Lga> Lgas { get; set; }
    public DbSet<State> States { get; set; }
    public DbSet<Town> Towns { get; set; }
    public DbSet<EventCentreMedia> EventCenterMedias { get; set; }
    public DbSet<EventCentreRating> EventCenterRatings { get; set; }
    public DbSet<EventCentre> EventCentres { get; set; }
    public DbSet<EventCentreApproval> EventCentreApprovals { get; set; }
    public DbSet<EventCentreTypeMapping> EventCenterTypeMappings { get; set; }
    public DbSet<EventCentreTypePersona> EventCenterTypePersonas { get; set; }
    public DbSet<EventCentreType> EventCentreTypes { get; set; }
    public DbSet<EventRating> EventRatings { get; set; }
    public DbSet<EventReminder> EventReminders { get; set; }
    public DbSet<Event> Events { get; set; }
    public DbSet<EventTicket> EventTickets { get; set; }
    public DbSet<Persona> Personas { get; set; }
    public DbSet<RatingOption> RatingOptions { get; set; }
    public DbSet<EventPersona> EventPersonas { get; set; }
    public DbSet<EventReaction> EventReactions { get; set; }
    public DbSet<EventReactionSummary> EventReactionSummaries { get; set; }
    public DbSet<Ticket> Tickets { get; set; }
    public DbSet<TicketInvite> TicketInvites { get; set; }
    public DbSet<Address> Addresses { get; set; }
    public DbSet<Business> Businesss { get; set; }

    /// <summary>
    /// EF Core runs this once, when it builds the model; EnsureCreated in Program creates the
    /// tables and the seed rows below from it.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // WithMany() with no argument makes each link many-to-many with no navigation back from a
        // menu or permission to its roles; EF Core keeps a join table for each link.
        modelBuilder.Entity<Role>().HasMany(role => role.Menus).WithMany();
        modelBuilder.Entity<Role>().HasMany(role => role.Permissions).WithMany();
        // A centre's approvals and the users' links to a persona go with it; an event keeps its record.
        modelBuilder.Entity<EventCentreApproval>().HasOne(approval => approval.EventCenter).WithMany(centre => centre.Approvals).OnDelete(DeleteBehavior.Cascade);
        // Deleting a persona deletes its UserPersona links; the persona has no collection of them,
        // hence the empty WithMany().
        modelBuilder.Entity<UserPersona>().HasOne(link => link.Persona).WithMany().OnDelete(DeleteBehavior.Cascade);
        // SetNull needs the centre key on Event to be nullable. Deleting a centre sets that key to
        // null on its events and leaves the event rows in place.
        modelBuilder.Entity<Event>().HasOne(e => e.EventCentre).WithMany().OnDelete(DeleteBehavior.SetNull);
        // The menus and permissions that roles are given; no request adds them.
        modelBuilder.Entity<RoleMenu>().HasData(new RoleMenu { Id = "users", Name = "Users" }, new RoleMenu { Id = "events", Name = "Events" });
        // Seed rows need explicit keys. EF Core matches seed rows by key, so changing an Id makes
        // a new row rather than editing the old one.
        modelBuilder.Entity<RolePermission>().HasData(
            new RolePermission { Id = new Guid("00000000-0000-0000-0000-000000000001"), Code = "users.manage", Name = "Manage users" },
            new RolePermission { Id = new Guid("00000000-0000-0000-0000-000000000002"), Code = "events.manage", Name = "Manage events" });
        // The role of the users that events may list as contacts to remind, and the rating choices.
        modelBuilder.Entity<Role>().HasData(new Role { Id = Lanvolio.Events.Models.Enums.UserRole.EventContactList.Id, Name = "Event contact list", DateCreated = new DateTime(2026, 1, 1) });
        // Builds five options with Value 1 to 5; each id ends in "a" followed by i, and the name
        // adds an s above 1, e.g. i = 1 gives "1 star" and i = 3 gives Value 3 and "3 stars".
        modelBuilder.Entity<RatingOption>().HasData(Enumerable.Range(1, 5).Select(i => new RatingOption
            { Id = new Guid($"00000000-0000-0000-0000-0000000000a{i}"), Name = $"{i} star{(i > 1 ? "s" : "")}", Value = i, Type = "Event" }));
        // The one way to pay: by card through the payment gateway.
        modelBuilder.Entity<PaymentChannel>().HasData(new PaymentChannel { Id = 1, Name = "Card", Provider = "paystack", Charge = 100 });
    }

    /// <summary>
    /// Writes first, then publishes, so the notification's handlers see the saved rows. If saving
    /// throws, nothing is published. If publishing throws, the rows are already committed and the
    /// count never reaches the caller.
    /// </summary>
    public async Task<int> SaveChangesAsync(INotification notification, CancellationToken cancellationToken = default)
    {
        var count = await SaveChangesAsync(cancellationToken);
        await publisher.Publish(notification, cancellationToken);
        return count;
    }
}
