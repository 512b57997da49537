/*
 * Stored Wallet row, one a user; its balance comes from its transactions.
 */
namespace Lanvolio.Payments.Models.Entities;

public class Wallet
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public bool IsActive { get; set; }
    public bool IsDeleted { get; set; }
}
