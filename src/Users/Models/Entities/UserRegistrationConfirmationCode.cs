/*
 * Stored UserRegistrationConfirmationCode row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserRegistrationConfirmationCode
{
    public Guid Id { get; set; }
}
