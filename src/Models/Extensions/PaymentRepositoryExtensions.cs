/*
 * Finds a payment or a ticket purchase by its reference, each on its own field: Reference for
 * payments, ReferenceNo for purchases.
 */
using Lanvolio.Payments.Models.Entities;

namespace Lanvolio.Models.Extensions;

public static class PaymentRepositoryExtensions
{
    public static Task<Payment> GetByReference(this IRepository<Payment> repository, string reference) =>
        repository.FindAsync(x => x.Reference == reference);

    public static Task<TicketPurchase> GetByReference(this IRepository<TicketPurchase> repository, string reference) =>
        repository.FindAsync(x => x.ReferenceNo == reference);
}
