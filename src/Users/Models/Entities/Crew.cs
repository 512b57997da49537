/*
 * Stored Crew row.
 */
namespace Lanvolio.Users.Models.Entities;

public class Crew
{
    public Guid Id { get; set; }
}
