/*
 * Completes a password reset. The nested handler looks up a matching reset token that is unused
 * and unexpired, sets the user's new password and marks the token consumed. Both changes are saved
 * in one SaveChangesAsync call.
 */
using FluentValidation;
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Users;

public class ConfirmPasswordResetCommand : Command
{
    public Guid UserId { get; set; }
    public string Password { get; set; }
    public string ConfirmationCode { get; set; }

    public class Handler(
        IApplicationDbContext db,
        IAuthenticationService authenticationService
    ) : CommandHandler<ConfirmPasswordResetCommand>
    {
        public override async Task<IResult> Handle(ConfirmPasswordResetCommand request, CancellationToken cancellationToken)
        {
            // The token must match both the user and the code, have no DateConsumed, and have a
            // DateValidUntil strictly later than local DateTime.Now. A token whose DateValidUntil
            // equals the current time already fails.
            var resetToken = await db.UserPasswordResetTokens.FirstOrDefaultAsync(p => p.UserId == request.UserId && p.ConfirmationCode == request.ConfirmationCode && p.DateConsumed == null && DateTime.Now < p.DateValidUntil);

            if (resetToken == null)
            {
                throw new UnprocessableException(Errors.Messages.InvalidResetToken);
            }

            var user = await authenticationService.GetUserById(request.UserId);

            user = authenticationService.SetPassword(user, request.Password);

            // Stamping DateConsumed makes the same code unusable for a second reset, because the
            // lookup above requires DateConsumed to be null.
            resetToken.DateConsumed = DateTime.Now;

            return await db.SaveChangesAsync(cancellationToken) > 0
                ? Result.Success()
                : Result.Failure(Errors.Messages.ProblemSavingToDatabase);
        }
    }
}
