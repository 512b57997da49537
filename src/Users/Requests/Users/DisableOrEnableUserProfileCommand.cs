/*
 * Sets a user's IsActive flag to the requested value. The handler blocks changes to the caller's
 * own account, finds the target by Id whatever its current state, then clears the users cache and
 * saves.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility.Constants;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services.Abstractions.Caching;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Users;

public class DisableOrEnableUserProfileCommand : Command
{
    public Guid UserId { get; set; }
    public bool Value { get; set; }
}

public class DisableOrEnableUserProfileCommandHandler(
    IApplicationDbContext db,
    IAuthenticationService authenticationService,
    ICacheInvalidationService cacheInvalidationService
):CommandHandler<DisableOrEnableUserProfileCommand>
{
    public override async Task<IResult> Handle(DisableOrEnableUserProfileCommand request, CancellationToken cancellationToken)
    {
        var currentUser = await authenticationService.GetCurrentUser();

        if (currentUser.Id == request.UserId)
        {
            throw new UnprocessableException("You can't disable yourself");
        }

        // Unlike the delete handler, this lookup does not filter on IsActive, so an inactive user
        // can be re-enabled by sending Value true.
        var user = await db.Users.FirstOrDefaultAsync(u => u.Id == request.UserId, cancellationToken);

        if (user is null)
        {
            throw new NotFoundException("No user found with the supplied ID");
        }
        // Value true activates the user and false deactivates; IsDeleted is left untouched in both
        // cases.
        user.IsActive = request.Value;
        cacheInvalidationService.ClearCache(new CacheEntityName(LanvolioEntityNames.Users));

        // If the flag already equals Value, EF Core may detect no change and write no rows, in
        // which case the database failure message is returned.
        return await db.SaveChangesAsync(cancellationToken) > 0
            ? Result.Success()
            : Result.Failure(Errors.Messages.ProblemSavingToDatabase);
    }
}
