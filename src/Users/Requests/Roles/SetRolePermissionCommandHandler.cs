/*
 * Replaces a role's permissions with those whose codes appear in the request. It loads the role
 * with its permissions, removes them all, adds each matching permission, then saves.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Provides a handler for processing the SetRolePermission command.
/// </summary>
public class SetRolePermissionCommandHandler : Utility.Requests.CommandHandler<SetRolePermissionCommand> {
  public override async Task<IResult> Handle(SetRolePermissionCommand request, CancellationToken cancellationToken) {
    // The permissions are included so that RemoveAllPermissions acts on the stored set and not on
    // an unloaded collection.
    var role = await Context.Roles
     .Include(role => role.Permissions)
      .FirstOrDefaultAsync(role => role.Id == request.RoleId, cancellationToken);

    if (role is null)
      return Result.NotFound("Error assigning Permissions to Role");


    // Codes with no matching permission are ignored, and an empty code array leaves the role with
    // no permissions.
    var permissionsForUpdate = await Context.RolePermissions
      .Where(permission => request.PermissionCode.Contains(permission.Code))
      .Distinct()
      .ToListAsync(cancellationToken);
    
    role.RemoveAllPermissions();

    foreach (var permissionForUpdate in permissionsForUpdate) {
      role.AddPermission(permissionForUpdate);
    }

    var permissionsUpdated = await Context.SaveChangesAsync(cancellationToken);
      
    // Any written row counts as success. A role that had no permissions and is given none writes
    // zero rows, which is reported as a server error.
    return permissionsUpdated switch {
      0 => Result.ServerError("Error assigning user role"),
      _ => Result.Success(),
    };
  } 
}
