/*
 * Names the role to delete by id and carries a reason that the delete handler never reads.
 */
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Command to delete a role.
/// </summary>
public class DeleteRoleCommand : IRequest<Result<bool>> {
  public Guid   RoleId { get; set; }
  public string Reason { get; set; } = string.Empty;
}
