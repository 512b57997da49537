/*
 * Stored WalletTransaction row: DrCr "DT" takes from the balance, other values add to it.
 */
namespace Lanvolio.Payments.Models.Entities;

public class WalletTransaction
{
    public Guid Id { get; set; }
    public Guid WalletId { get; set; }
    public Wallet Wallet { get; set; }
    public decimal? Amount { get; set; }
    public string DrCr { get; set; }
    public string TransactionType { get; set; }
    public string ReferenceNo { get; set; }
    public string Description { get; set; }
    public DateTime DateCreated { get; set; } = DateTime.UtcNow;
    public bool IsDeleted { get; set; }
}
