/*
 * Stored UserToken row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserToken
{
    public Guid Id { get; set; }
}
