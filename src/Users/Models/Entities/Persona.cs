/*
 * Stored Persona row.
 */
namespace Lanvolio.Users.Models.Entities;

public class Persona
{
    public Guid Id { get; set; }
}
