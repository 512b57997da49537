/*
 * Stored RolePermission row.
 */
namespace Lanvolio.Users.Models.Entities;

public class RolePermission
{
    public Guid Id { get; set; }
}
