/*
 * Stored EventAdvertPaymentType row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventAdvertPaymentType
{
    public Guid Id { get; set; }
}
