/*
 * Confirms a user's email by code: the matching code row is loaded with its user, the user is
 * fetched through userService, EmailConfirmedAt is stamped, the code row is deleted, and a
 * UserRegistrationConfirmedEvent with the user's contact details is published.
 */
using Lanvolio.Users.Models.Entities;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Users.Application.Requests.Users
{
    internal class ConfirmRegistrationCommand : Command
    {
        public string ConfirmationCode {  get; set; }
        public class Handler : CommandHandler<ConfirmRegistrationCommand>
        {
            public override async Task<Utility.DTO.Results.IResult> Handle(ConfirmRegistrationCommand request, CancellationToken cancellationToken)
            {
                var confirmationCode = await db.UserRegistrationConfirmationCodes
                    .Include(p => p.User)
                    .FirstOrDefaultAsync(p => p.Code == request.ConfirmationCode);
                if(confirmationCode != null)
                {
                    var user = await userService.GetUser(confirmationCode.User.Id, cancellationToken);
                    if (user != null)
                    {
                        user.EmailConfirmedAt = DateTime.Now;
                        // Removing the code in the same save as the timestamp makes each code work
                        // once; a second call with it finds no row and fails.
                        db.UserRegistrationConfirmationCodes.Remove(confirmationCode);
                        await db.SaveChangesAsync(cancellationToken);
                        await PublishNotification(new UserRegistrationConfirmedEvent { UserId = user.Id, UserName = user.UserName, FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, PhoneNo = user.PhoneNo });
                        return Success();
                    }
                }
                // Reached when the code is unknown or its user can't be loaded.
                return Failure();
            }
        }
    }
}
