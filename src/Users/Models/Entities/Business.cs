/*
 * Stored Business row: the business of a user who holds the business-owner role.
 */
namespace Lanvolio.Users.Models.Entities;

public class Business
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public bool IsActive { get; set; } = true;
    public string Permanence { get; set; }
    public DateTime? DateDisabled { get; set; }
}
