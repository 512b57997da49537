/*
 * Stored UserRegistrationConfirmationCode row: a code sent to a user to confirm the registration.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserRegistrationConfirmationCode
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public User User { get; set; }
}
