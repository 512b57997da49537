using Lanvolio.Utility.DTO.Results;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Results = Lanvolio.Utility.Requests.Results;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Sets the permissions of a role.
/// </summary>
public class SetRolePermissionCommand : Utility.Requests.Command {
  /// <summary>
  /// The role to assign.
  /// </summary>
  /// <value>The role id.</value>
  public Guid RoleId { get; set; }
  
  /// <summary>
  ///  Codes of the permissions to assign
  /// </summary>
  /// <value>The permission codes.</value>
  public string[] PermissionCode { get; set; } = [];
}
