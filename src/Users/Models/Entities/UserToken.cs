/*
 * Stored UserToken row: a refresh token issued to a user.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserToken
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public User User { get; set; }
    public string RefreshToken { get; set; }
    public DateTime ExpiresAt { get; set; }
    public bool IsRevoked { get; set; }
    public DateTime? DateDeleted { get; set; }
}
