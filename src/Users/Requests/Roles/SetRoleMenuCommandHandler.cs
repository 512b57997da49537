/*
 * Replaces a role's menus with the menus whose ids appear in the request. The role is loaded with
 * its current menus, the collection is cleared, the matching menus are added and saved, and the
 * number of menus the role then holds decides the result.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Microsoft.EntityFrameworkCore;
using Results = Lanvolio.Utility.Requests.Results;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Provides a handler for processing the SetRoleMenu command.
/// </summary>
public partial class SetRoleMenuCommandHandler : MediatR.IRequestHandler<SetRoleMenuCommand, Result> {
  public async Task<Result> Handle(SetRoleMenuCommand request, CancellationToken cancellationToken) {
    // The menus must be included so that Clear removes the stored links; on an unloaded
    // collection, Clear would leave them in place.
    var role = await Context.Roles
      .Include(role => role.Menus)
      .FirstOrDefaultAsync(role => role.Id == request.RoleId, cancellationToken);
    

    if (role is null) 
      return Results.NotFound("Error assigning menu to Role");
    
    // Requested ids with no matching menu are dropped here; the count below then answers the failure.
    var menusForUpdate = await Context.RoleMenus
      .Where(menu => request.MenuIds.Contains(menu.Id))
      .Distinct()
      .ToListAsync(cancellationToken);
    
    role.Menus.Clear();

    foreach (var menu in menusForUpdate) {
      role.Menus.Add(menu);
    }

    await Context.SaveChangesAsync(cancellationToken);

    // Success requires the role to hold one menu for each requested id.
    return Results.SuccessWhen(role.Menus.Count, count => count == request.MenuIds.Length, "Menu assignment failed");
  } 
}
