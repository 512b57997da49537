/*
 * Assigns roles to an existing user. It loads the user by id, adds a user role per role id, saves, and
 * reports success only when the save writes at least one row.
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

    Context.UserRoles.AddRange(request.RoleIds.Select(roleId => new UserRole { UserId = user.Id, RoleId = roleId }));

    var success = await Context.SaveChangesAsync(cancellationToken);

    // An empty role id list writes zero rows, and the result carries the error message.
    return Result.SuccessWhen(success, count => count > 0, "Error Assigning Role");
  }
}
