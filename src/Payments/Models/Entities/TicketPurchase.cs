/*
 * Stored TicketPurchase row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class TicketPurchase
{
    public Guid Id { get; set; }
}
