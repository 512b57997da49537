/*
 * Deletes a role found by id and reports success only when the save writes exactly one row.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Roles;

public partial class DeleteRoleCommandHandler : IRequestHandler<DeleteRoleCommand, Result<bool>> 
{
  public async Task<Result<bool>> Handle(DeleteRoleCommand request, CancellationToken cancellationToken) {
    // The role is loaded first so that a missing id returns NotFound instead of reaching a save
    // that deletes nothing.
    var role = await Context.Roles.FirstOrDefaultAsync(role => role.Id == request.RoleId, cancellationToken);

    if(role is null)
     return Result.NotFound<bool>("Could not find role for the specified id");

    Context.Roles.Remove(role);
    var roleDeleted = await Context.SaveChangesAsync(cancellationToken);

    return roleDeleted switch {
      1 => Result.Success(true),
      _ => Result.ServerError<bool>("We couldn't process your request"),
    };
  }
}
