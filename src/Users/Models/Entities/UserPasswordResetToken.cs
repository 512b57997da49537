/*
 * Stored UserPasswordResetToken row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserPasswordResetToken
{
    public Guid Id { get; set; }
}
