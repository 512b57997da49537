using Lanvolio.Users.Models.Entities;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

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
                        db.UserRegistrationConfirmationCodes.Remove(confirmationCode);
                        await db.SaveChangesAsync(cancellationToken);
                        return Success();
                    }
                }
                return Failure();
            }
        }
    }
}
