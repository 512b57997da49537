/*
 * A user's profile as GetUserProfileQuery answers it.
 */
namespace Lanvolio.Users.DTO;

/// <summary>
/// Filled by the projection in UserRepository.GetUserByAccountId.
/// </summary>
public class UserProfileDto
{
    public Guid Id { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string PhoneNo { get; set; }
    public string ProfilePicture { get; set; }
    /// <summary>
    /// Followers counts rows where this user is UserId; Following counts rows where this user is
    /// FollowerId.
    /// </summary>
    public int Followers { get; set; }
    public int Following { get; set; }
}
