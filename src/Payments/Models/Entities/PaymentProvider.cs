/*
 * Stored PaymentProvider row: a provider setting, whose key and value are an AppConfiguration.
 */
using Lanvolio.Application.Services;

namespace Lanvolio.Payments.Models.Entities;

public class PaymentProvider
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public AppConfiguration Configuration { get; set; }
}
