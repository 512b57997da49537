/*
 * Stored User row.
 */
namespace Lanvolio.Users.Models.Entities;

public class User
{
    public Guid Id { get; set; }
}
