/*
 * Requests a new role by name and description; the handler answers with the new role's id.
 */
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Command to add a new role.
/// </summary>
public class AddRoleCommand : IRequest<Result<Guid>> {
  public string Name        { get; set; } = string.Empty;
  public string Description { get; set; } = string.Empty;
}
