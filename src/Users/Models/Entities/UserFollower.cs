/*
 * Stored UserFollower row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserFollower
{
    public Guid Id { get; set; }
}
