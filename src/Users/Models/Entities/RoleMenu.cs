/*
 * Stored RoleMenu row.
 */
namespace Lanvolio.Users.Models.Entities;

public class RoleMenu
{
    public Guid Id { get; set; }
}
