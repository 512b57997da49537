/*
 * Stored Payment row.
 */
namespace Lanvolio.Payments.Models.Entities;

public class Payment
{
    public Guid Id { get; set; }
}
