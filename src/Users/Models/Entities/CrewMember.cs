/*
 * Stored CrewMember row.
 */
namespace Lanvolio.Users.Models.Entities;

public class CrewMember
{
    public Guid Id { get; set; }
}
