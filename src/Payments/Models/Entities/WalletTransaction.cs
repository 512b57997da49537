/*
 * Stored WalletTransaction row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class WalletTransaction
{
    public Guid Id { get; set; }
}
