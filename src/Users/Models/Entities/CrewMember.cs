/*
 * Stored CrewMember row.
 */
namespace Lanvolio.Users.Models.Entities;

public class CrewMember
{
    public Guid Id { get; set; }
    public Guid CrewId { get; set; }
    /// <summary>
    /// Crew.AddMember puts the user's Guid here as text, and MemberProfileId holds the same id as a
    /// Guid.
    /// </summary>
    public string MemberId { get; set; }
    public Guid MemberProfileId { get; set; }
    public User MemberProfile { get; set; }
}
