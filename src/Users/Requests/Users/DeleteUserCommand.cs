/*
 * Soft-deletes a user. The handler refuses to act on the caller's own account and loads the active
 * target together with its roles. If the target holds a non-deleted BusinessOwner role, the
 * handler also deactivates the business linked to that user and records the reason and the time of
 * disabling. The user is then marked inactive and deleted, the users cache is cleared and all
 * changes are saved together.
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

public class DeleteUserCommand : Command
{
    public Guid UserId { get; set; }
    public string Reason { get; set; }
}

public class DeleteUserCommandHandler(
    IApplicationDbContext db,
    IAuthenticationService authenticationService,
    ICacheInvalidationService cacheInvalidationService
):CommandHandler<DeleteUserCommand>
{
    public override async Task<IResult> Handle(DeleteUserCommand request, CancellationToken cancellationToken)
    {
        var currentUser = await authenticationService.GetCurrentUser();


        // This check against the caller's Id runs before any lookup, so a request to delete
        // oneself fails even if that Id matches no stored user.
        if (currentUser.Id == request.UserId)
        {
            throw new UnprocessableException("You can't disable yourself");
        }

        // The roles are eager-loaded because the BusinessOwner check below reads Role.Name. Only
        // active users are found, so deleting a user who is already inactive raises NotFound.
        var user = await db.Users.Include(c => c.UserRoles).ThenInclude(c => c.Role)
            .FirstOrDefaultAsync(u => u.Id == request.UserId && u.IsActive, cancellationToken);

        if (user is null)
        {
            throw new NotFoundException("No users found with the supplied ID");
        }

        if (user.UserRoles.Any(c => c.Role.Name == UserRoles.BusinessOwner && !c.IsDeleted))
        {
            user.IsDeleted = true;
            // Only the first business with this UserId is disabled, and the request's Reason is
            // stored in its Permanence field.
            var business = db.Businesss.FirstOrDefault(c => c.UserId == user.Id);
            if (business is not null)
            {
                business.IsActive = false;
                business.Permanence = request.Reason;
                business.DateDisabled = DateTime.Now;
            }
        }

        user.IsActive = false;
        user.IsDeleted = true;

        cacheInvalidationService.ClearCache(new CacheEntityName(LanvolioEntityNames.Users));

        // Zero rows written returns the database failure message instead of throwing.
        return await db.SaveChangesAsync(cancellationToken) > 0
            ? Result.Success()
            : Result.Failure(Errors.Messages.ProblemSavingToDatabase);
    }
}
