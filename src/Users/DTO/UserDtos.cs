/*
 * Users, roles and crews as the administration queries answer them.
 */
using Lanvolio.Utility.DTO.Results;

namespace Lanvolio.Users.DTO;

/// <summary>
/// User row as the user list answers it, with role names flattened to strings.
/// </summary>
public class UserDto
{
    public Guid Id { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string PhoneNo { get; set; }
    public bool IsActive { get; set; }
    public string Status { get; set; }
    public bool ProfileCompleteness { get; set; }
    public List<string> Roles { get; set; }
    public DateTime DateEnrolled { get; set; }

    /// <summary>
    /// Returns the list it is given, unchanged; no mapping happens here.
    /// </summary>
    public static PaginatedList<UserDto> MapFromEntity(PaginatedList<UserDto> users) => users;
}

/// <summary>
/// Role as the role queries answer it, with creator and modifier given as text.
/// </summary>
public class RoleDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }
    public string ModifiedBy { get; set; }
    public DateTime? ModifiedDateTime { get; set; }
}

/// <summary>
/// Filled by the AutoMapper map in AddUsers, which copies the matching Id, Name, Description and
/// ImageUrl from Crew and drops the rest.
/// </summary>
public class CrewDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string ImageUrl { get; set; }
}

/// <summary>
/// Built by CrewMapping.Map; FullName is null when the member's profile was not loaded.
/// </summary>
public class CrewMemberDto
{
    public Guid Id { get; set; }
    public string MemberId { get; set; }
    public string FullName { get; set; }
}

/// <summary>
/// User summary that adds picture URLs and a single role, with that role's id.
/// </summary>
public class UserInformation
{
    public Guid Id { get; set; }
    public string Username { get; set; }
    public string DisplayPictureUrl { get; set; }
    public string FullBodyPictureUrl { get; set; }
    public string UserRole { get; set; }
    public Guid UserRoleId { get; set; }
}
