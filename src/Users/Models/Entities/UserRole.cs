/*
 * Stored UserRole row.
 */
namespace Lanvolio.Users.Models.Entities;

/// <summary>
/// Links a user to a role by id, with Role as the navigation for RoleId.
/// </summary>
public class UserRole
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid RoleId { get; set; }
    public Role Role { get; set; }
    public bool IsDeleted { get; set; }
}
