/*
 * Stored Crew row, with its image.
 */
namespace Lanvolio.Users.Models.Entities;

public class Crew
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string ImageUrl { get; set; }
    public ICollection<CrewMember> Members { get; set; } = [];

    public void AddMember(User member) => Members.Add(new CrewMember { MemberId = member.Id.ToString(), MemberProfile = member });
}
