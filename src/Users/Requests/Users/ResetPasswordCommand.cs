/*
 * Resets a user's password by user name. The nested handler finds the active user, replaces the
 * password hash with one built from GeneratePassword(8), flags that the password must be changed
 * and stores the reason. It then creates a reset token whose confirmation code expires after a
 * configured number of minutes. The code is emailed and everything is saved in one call;
 * ConfirmPasswordResetCommand later consumes that token.
 */
using System.Linq;
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;
using MediatR;

namespace Lanvolio.Users.Requests.Users;

public class ResetPasswordCommand : ICommand<bool>
{
    public string UserName { get; set; }
    public string Reason { get; set; }

    
    public class Handler(
        IApplicationDbContext db,
        IAuthenticationService authenticationService
    ) : ICommandHandler<ResetPasswordCommand, bool>
    {
        public async Task<IResult<bool>> Handle(ResetPasswordCommand request, CancellationToken cancellationToken)
        {

            var user = await db.Users.FirstOrDefaultAsync(p => p.UserName == request.UserName && p.IsActive, cancellationToken);

            if (user == null)
            {
                throw new NotFoundException("User could not be found");
            }

             // The generated password is only hashed onto the user and is neither returned nor
             // emailed. The emailed confirmation code is what lets the user set a new password.
             var  password = authenticationService.GeneratePassword(8);
            user = authenticationService.SeedUserPasswordHash(user, password);
            user.MustChangePassword = true;
            user.PasswordResetStatus = request.Reason;
            db.Users.Update(user);


             var  passwordResetToken = new UserPasswordResetToken
             {
                 UserId = user.Id,
                 ConfirmationCode = authenticationService.GenerateConfirmationCode(),
                 DateConsumed = null,
                 DateValidUntil = DateTime.Now.AddMinutes(AppConstants.NumberOfMinutesPasswordResetTokenIsValid)
             };

             db.UserPasswordResetTokens.Add(passwordResetToken);
             await user.SendEmailAsync(user.Notifications.CreatePasswordResetMessage(passwordResetToken.ConfirmationCode));

            // Zero rows written returns PasswordResetCouldNotBeCompleted instead of the generic
            // save error.
            return await db.SaveChangesAsync(cancellationToken) > 0
                ? Result<bool>.Success(true)
                : Result<bool>.Failure(Errors.Messages.PasswordResetCouldNotBeCompleted);
        }
    }
}
