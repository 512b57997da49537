/*
 * Changes the signed-in user's password. The handler loads the current user from the
 * authentication service, requires the old password to verify, sets the new one and saves.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using FluentValidation;
using Lanvolio.Users.Services;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Users.Requests.Users;

public class ChangePasswordCommand : Command
{
    public string OldPassword { get; set; }
    public string NewPassword { get; set; }
}

public class ChangePasswordCommandHandler(
    IApplicationDbContext db,
    IAuthenticationService authenticationService
) : CommandHandler<ChangePasswordCommand>
{
    public override async Task<IResult> Handle(ChangePasswordCommand request, CancellationToken cancellationToken)
    {
        var user = await authenticationService.GetCurrentUser();

        // A missing current user and a wrong old password raise the same authentication error, so
        // callers cannot tell the two apart.
        if (user is null || !authenticationService.VerifyPassword(user, request.OldPassword))
        {
            throw new AuthenticationException(Errors.Messages.AuthenticationFailed);
        }

        user = authenticationService.SetPassword(user, request.NewPassword);

        // The row count is not checked, so Success is returned whatever the save writes.
        await db.SaveChangesAsync(cancellationToken);
        return Result.Success();
    }
}
