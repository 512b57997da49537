/*
 * Stored Crew row, with its image and what the crew list is filtered by.
 */
using Lanvolio.Utility.Enums;

namespace Lanvolio.Users.Models.Entities;

/// <summary>
/// These three are nullable both on Crew and on the GetCrewQuery filters.
/// </summary>
public enum MaritalStatus { Single, Married }

public enum EmploymentStatus { Employed, Unemployed }

public enum Engagement { Active, Inactive }

public class Crew
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string ImageUrl { get; set; }
    public ApprovalStatus Status { get; set; }
    public bool IsAuthenticated { get; set; }
    public MaritalStatus? MaritalStatus { get; set; }
    public EmploymentStatus? EmploymentStatus { get; set; }
    public Engagement? Engagement { get; set; }
    public bool IsRestricted { get; set; }
    /// <summary>
    /// Starts as an empty collection, so AddMember works on a crew that has just been created.
    /// </summary>
    public ICollection<CrewMember> Members { get; set; } = [];

    /// <summary>
    /// Stores the user's Guid as text in MemberId and sets MemberProfile. It only adds to the
    /// collection; nothing is saved until the context is.
    /// </summary>
    public void AddMember(User member) => Members.Add(new CrewMember { MemberId = member.Id.ToString(), MemberProfile = member });
}
