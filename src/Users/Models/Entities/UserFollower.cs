/*
 * Stored UserFollower row: FollowerId follows UserId.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserFollower
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid FollowerId { get; set; }
    public DateTime DateFollowed { get; set; }
}
