/*
 * What sign-in and following answer.
 */
namespace Lanvolio.Users.Models.DTO;

/// <summary>
/// Built by TokenService; RefreshToken stays null unless a refresh token was requested.
/// </summary>
public class AuthResponse
{
    public Guid UserId { get; set; }
    public string AccessToken { get; set; }
    public string RefreshToken { get; set; }
    public DateTime ExpiresAt { get; set; }
}

/// <summary>
/// Mapped from a UserFollower row by the AutoMapper map in AddUsers.
/// </summary>
public class FollowUserResponseDto
{
    public Guid UserId { get; set; }
    public Guid FollowerId { get; set; }
    public DateTime DateFollowed { get; set; }
}

/// <summary>
/// A user-role link with the role's name added.
/// </summary>
public class UserRoleDto
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid RoleId { get; set; }
    public string RoleName { get; set; }
}
