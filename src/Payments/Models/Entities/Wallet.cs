/*
 * Stored Wallet row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class Wallet
{
    public Guid Id { get; set; }
}
