/*
 * Stored UserRole row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserRole
{
    public Guid Id { get; set; }
}
