/*
 * Stored EventCentreBoostPurchase row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class EventCentreBoostPurchase
{
    public Guid Id { get; set; }
}
