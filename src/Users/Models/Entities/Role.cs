/*
 * Stored Role row.
 */
namespace Lanvolio.Users.Models.Entities;

public class Role
{
    public Guid Id { get; set; }
}
