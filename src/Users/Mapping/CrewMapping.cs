/*
 * Maps a crew's members to the DTOs that the crew requests answer.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Users.Models.Entities;

namespace Lanvolio.Users.Mapping;

public static class CrewMapping
{
    public static List<CrewMemberDto> Map(this IEnumerable<CrewMember> members) =>
        members.Select(member => new CrewMemberDto { Id = member.Id, MemberId = member.MemberId, FullName = member.MemberProfile?.FullName }).ToList();
}
