/*
 * Creates an active wallet for an existing, non-deleted user, either when sent as a command or
 * when a UserRegisteredEvent is published. The notification path wraps the registered user's id in
 * a new command and runs the same Handle method. Both paths therefore share the authorization
 * check, the user lookup and the save. The new wallet and a WalletCreatedEvent are passed to one
 * SaveChangesAsync call. The event carries the command, a UTC timestamp and the caller's identity.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Requests.Users;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Payments.Requests.Wallets
{
    internal class CreateWalletCommand : Command
    {
        public Guid UserId { get; set; }

        public class Handler(ILanvolioContext context, ICurrentUserProvider currentUser) : CommandHandler<CreateWalletCommand>(context, currentUser), INotificationHandler<UserRegisteredEvent>
        {
            public override async Task<IResult> Handle(CreateWalletCommand request, CancellationToken cancellationToken)
            {
                request.Authorize(IfAddCommand());

                //validate user id
                var userExists = await _context.Set<User>().AnyAsync(u => u.Id == request.UserId && u.DateDeleted == null, cancellationToken);
                // A user with a DateDeleted value counts as missing, so a soft-deleted user gets a
                // failure result and no wallet is added.
                if (!userExists) return Result.Failure($"User with Id {request.UserId} not found");

                var wallet = new Wallet
                {
                    UserId = request.UserId,
                    IsActive = true,
                    IsDeleted = false
                };
                _context.Set<Wallet>().Add(wallet);
                 
                await _context.SaveChangesAsync(new WalletCreatedEvent(request, DateTime.UtcNow, User.GetIdentity()), cancellationToken);

                return Result.Success();
            }

            /// <summary>
            /// Because this is an explicit interface implementation, it can only be reached through
            /// INotificationHandler. The command's result is not passed back, since a notification
            /// handler returns nothing.
            /// </summary>
            async Task INotificationHandler<UserRegisteredEvent>.Handle(UserRegisteredEvent notification, CancellationToken cancellationToken)
            {
                var request = new CreateWalletCommand { UserId=notification.User.Id };

                await Handle(request, cancellationToken);
            }
        }

        public record WalletCreatedEvent(CreateWalletCommand Command, DateTime DateCreated, UserIdentity User) : INotification;
    }
}
