/*
 * Stored PaymentChannel row: a way to pay, the provider that takes it and its service charge.
 */
namespace Lanvolio.Payments.Models.Entities;

public class PaymentChannel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Provider { get; set; }
    public decimal Charge { get; set; }
}
