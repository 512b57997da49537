/*
 * Stored Crew row.
 */
namespace Lanvolio.Users.Models.Entities;

public class Crew
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public ICollection<CrewMember> Members { get; set; } = [];

    public void AddMember(User member) => Members.Add(new CrewMember { MemberId = member.Id.ToString(), MemberProfile = member });
}
