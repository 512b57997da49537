/*
 * Stored UserPersona row: a user's persona.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserPersona
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Persona Persona { get; set; }
}
