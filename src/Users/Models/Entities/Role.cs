/*
 * Stored Role row.
 */
namespace Lanvolio.Users.Models.Entities;

/// <summary>
/// Role with its menus and permissions, held as owned collections.
/// </summary>
public class Role
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? CreatedById { get; set; }
    /// <summary>
    /// Set when the object is constructed; EF overwrites it with the stored value when it loads a
    /// row.
    /// </summary>
    public DateTime DateCreated { get; set; } = DateTime.UtcNow;
    public Guid? ModifiedById { get; set; }
    public DateTime? DateModified { get; set; }
    public ICollection<RoleMenu> Menus { get; set; } = [];
    public ICollection<RolePermission> Permissions { get; set; } = [];

    /// <summary>
    /// Clears the collection; calling it followed by AddPermission replaces a role's permissions.
    /// </summary>
    public void RemoveAllPermissions() => Permissions.Clear();

    public void AddPermission(RolePermission permission) => Permissions.Add(permission);
}
