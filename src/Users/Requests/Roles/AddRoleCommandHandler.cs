/*
 * Creates a role unless a role with a matching name already exists, and returns the new role's id.
 */
using System.Xml.Schema;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Handles the command to add a new role.
/// </summary>
public partial class AddRoleCommandHandler  : IRequestHandler<AddRoleCommand, Result<Guid>> 
{
  public async Task<Result<Guid>> Handle(AddRoleCommand request, CancellationToken cancellationToken) {
    // ILike compares without regard to case, so "Admin" and "admin" count as the same name and
    // give a conflict. The name's own \, % and _ are escaped, so they match only themselves.
    var roleExists = await Context.Roles
      .AnyAsync(role => EF.Functions.ILike(role.Name, request.Name.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_"), "\\"), cancellationToken);

    if (roleExists) 
      return Result.Conflict<Guid>($"{request.Name} role already exists");
    

    var role = new Role {
      Name = request.Name,
      Description = request.Description,
    };

    Context.Roles.Add(role);
    var roleAdded = await Context.SaveChangesAsync(cancellationToken);


    // Only exactly one written row counts as success. The id is read from the tracked entity after
    // the save.
    return roleAdded switch {
      1 => Result.Success(role.Id),
      _ => Result.ServerError<Guid>("we couldn't process your request"),
    };
  }
}
