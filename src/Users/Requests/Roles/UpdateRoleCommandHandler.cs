/*
 * Overwrites a role's name and description and succeeds only when the save writes exactly one row,
 * passing the request's trace id into the result.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Roles;

public class UpdateRoleCommandHandler : Utility.Requests.CommandHandler<UpdateRoleCommand> {
  public override async Task<IResult> Handle(UpdateRoleCommand request, CancellationToken cancellationToken) {
    var role = await Context.Roles.FirstOrDefaultAsync(role => role.Id == request.RoleId, cancellationToken);

    if(role is null) 
      return Result.NotFound("Role does not exist");

    // If both values equal the stored ones, EF Core detects no change and the save writes zero
    // rows, so the result is a failure.
    role.Name = request.Name;
    role.Description = request.Description;

    var roleUpdated = await Context.SaveChangesAsync(cancellationToken);

    return Result.SuccessWhen(roleUpdated, count => count == 1, request.TraceId, "Error Updating Role");
  }
}
