/*
 * Names a role and the menu ids that should make up its whole menu set.
 */
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Assigns menus to a role.
/// </summary>
public class SetRoleMenuCommand : IRequest<Result> {
  public Guid     RoleId  { get; set; }
  public string[] MenuIds { get; set; } = [];
}
