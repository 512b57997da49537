/*
 * Stored UserPasswordResetToken row.
 */
namespace Lanvolio.Users.Models.Entities;

public class UserPasswordResetToken
{
    public Guid Id { get; set; }
    /// <summary>
    /// Links to its user by key only; there is no User navigation here.
    /// </summary>
    public Guid UserId { get; set; }
    public string ConfirmationCode { get; set; }
    /// <summary>
    /// Nullable, so a row can exist with no consumed time.
    /// </summary>
    public DateTime? DateConsumed { get; set; }
    public DateTime DateValidUntil { get; set; }
}
