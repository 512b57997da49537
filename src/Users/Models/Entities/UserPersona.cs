/*
 * Stored UserPersona row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserPersona
{
    public Guid Id { get; set; }
}
