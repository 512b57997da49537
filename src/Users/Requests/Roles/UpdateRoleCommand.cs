/*
 * Carries a role id with the replacement name and description, both defaulting to empty strings.
 */
namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Updates the name and description of a role.
/// </summary>
public class UpdateRoleCommand : Utility.Requests.Command {
  public string Name        { get; set; } = string.Empty;
  public string Description { get; set; } = string.Empty;
  public Guid   RoleId      { get; set; }
}
