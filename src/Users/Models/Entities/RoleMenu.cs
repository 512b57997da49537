/*
 * Stored RoleMenu row.
 */
namespace Lanvolio.Users.Models.Entities;

public class RoleMenu
{
    /// <summary>
    /// Unlike the other entities, the key here is a string, not a Guid.
    /// </summary>
    public string Id { get; set; }
    public string Name { get; set; }
}
