/*
 * Data-access contract that the handlers depend on instead of a concrete context. It extends
 * IDbContext and exposes one DbSet per entity, covering users and roles, payments and wallets,
 * locations, and events and event centres. Handlers query these sets with LINQ and persist through
 * SaveChangesAsync, in some cases passing an event record as CreateWalletCommand does.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Repository
{
    public interface ILanvolioContext: IDbContext
    {
        DbSet<CrewMember> CrewMembers { get; set; }
        DbSet<Crew> Crews { get; set; }
        DbSet<RoleMenu> RoleMenus { get; set; }
        DbSet<RolePermission> RolePermissions { get; set; }
        DbSet<Role> Roles { get; set; }
        DbSet<UserFollower> UserFollowers { get; set; }
        DbSet<UserPasswordResetToken> UserPasswordResetTokens { get; set; }
        DbSet<UserPersona> UserPersonas { get; set; }
        DbSet<UserRegistrationConfirmationCode> UserRegistrationConfirmationCodes { get; set; }
        DbSet<UserRole> UserRoles { get; set; }
        DbSet<User> Users { get; set; }
        /// <summary>
        /// LogOutCommand sets IsRevoked on the caller's active rows here rather than deleting them.
        /// </summary>
        DbSet<UserToken> UserTokens { get; set; }


        DbSet<EventCentreBoostPurchase> EventCenterBoostPurchases { get; set; }
        /// <summary>
        /// Each funding request adds a row here with a generated reference. CreditWalletCommand
        /// looks the row up by reference and user.
        /// </summary>
        DbSet<Payment> Payments { get; set; }
        DbSet<PaymentProvider> PaymentProviders { get; set; }
        DbSet<PaymentProviderConfiguration> PaymentProviderConfigurations { get; set; }
        /// <summary>
        /// Wallets link to users by UserId. Handlers filter on !IsDeleted when selecting the
        /// caller's wallet.
        /// </summary>
        DbSet<Wallet> Wallets { get; set; }
        /// <summary>
        /// The balance is derived from this set rather than stored on Wallet: DT rows subtract and
        /// other rows add. ReferenceNo ties a credit to the Payment it came from.
        /// </summary>
        DbSet<WalletTransaction> WalletTransactions { get; set; }
        DbSet<TicketPurchase> TicketPurchases { get; set; }
        DbSet<EventAdvertPaymentType> EventAdvertPaymentTypes { get; set; }
        DbSet<EventAdvertCoverageType> EventAdvertCoverageTypes { get; set; }
        DbSet<EventComment> EventComments { get; set; }
        DbSet<City> Cities { get; set; }
        DbSet<Country> Countries { get; set; }
        DbSet<Lga> Lgas { get; set; }
        DbSet<State> States { get; set; }
        DbSet<Town> Towns { get; set; }
        DbSet<EventCentreMedia> EventCenterMedias { get; set; }
        DbSet<EventCentreRating> EventCenterRatings { get; set; }
        DbSet<EventCentre> EventCentres { get; set; }
        DbSet<EventCentreApproval> EventCentreApprovals { get; set; }
        DbSet<EventCentreTypeMapping> EventCenterTypeMappings { get; set; }
        DbSet<EventCentreTypePersona> EventCenterTypePersonas { get; set; }
        DbSet<EventCentreType> EventCentreTypes { get; set; }
        DbSet<EventRating> EventRatings { get; set; }
        DbSet<EventReminder> EventReminders { get; set; }
        /// <summary>
        /// The events feed reads from this set, including the EventCentre navigation and its
        /// Owner.
        /// </summary>
        DbSet<Event> Events { get; set; }
        DbSet<EventTicket> EventTickets { get; set; }
        DbSet<Persona> Personas { get; set; }
        DbSet<RatingOption> RatingOptions { get; set; }
        DbSet<EventPersona> EventPersonas { get; set; }
        DbSet<EventReaction> EventReactions { get; set; }
        DbSet<EventReactionSummary> EventReactionSummaries { get; set; }
        DbSet<Ticket> Tickets { get; set; }
        DbSet<TicketInvite> TicketInvites { get; set; }
        DbSet<Address> Addresses { get; set; }
    }
}
