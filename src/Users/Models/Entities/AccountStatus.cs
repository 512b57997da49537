/*
 * Whether a user's account is active: it becomes active once the user has set a persona.
 */
namespace Lanvolio.Users.Models.Entities;

public enum AccountStatus
{
    Inactive,
    Active
}
