/*
 * Assigns roles to an existing user. It loads the user by id, adds a user role per role id that the
 * user does not hold yet, saves, and reports success only when the save writes at least one row.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Users;

/// <summary>
/// Provides functionality to handle the command for assigning a role to a user.
/// </summary>
public partial class SetUserRoleCommandHandler : Utility.Requests.ICommandHandler<SetUserRoleCommand> {
  public async Task<IResult> Handle(SetUserRoleCommand request, CancellationToken cancellationToken) {
    var user = await Context.Users.FirstOrDefaultAsync(user => user.Id == request.UserId, cancellationToken);

    if (user is null)
       return Result.NotFound("User not found");

    var heldRoleIds = await Context.UserRoles.Where(role => role.UserId == user.Id).Select(role => role.RoleId).ToListAsync(cancellationToken);
    Context.UserRoles.AddRange(request.RoleIds.Except(heldRoleIds).Select(roleId => new UserRole { UserId = user.Id, RoleId = roleId }));

    var success = await Context.SaveChangesAsync(cancellationToken);

    // If the user already holds every role given, or none is given, the save writes zero rows, and
    // the result carries the error message.
    return Result.SuccessWhen(success, count => count > 0, "Error Assigning Role");
  }
}
