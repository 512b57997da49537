/*
 * Stored RolePermission row.
 */
namespace Lanvolio.Users.Models.Entities;

public class RolePermission
{
    public Guid Id { get; set; }
    /// <summary>
    /// Each permission carries a Code and a display Name.
    /// </summary>
    public string Code { get; set; }
    public string Name { get; set; }
}
