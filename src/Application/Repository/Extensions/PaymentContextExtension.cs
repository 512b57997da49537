/*
 * Loads one payment provider's settings as a dictionary keyed by each nested Configuration Key;
 * ToDictionaryAsync throws ArgumentException if two entries share a key.
 */
using Lanvolio.Payments.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Repository.Extensions;

public static class PaymentContextExtension
{
    public static Task<Dictionary<string, string>> GetPaymentProviderConfigurations(this ILanvolioContext context,
        string providerName)
    {
        return context.PaymentProviderConfigurations.Where(x => x.ProviderName == providerName)
            .Include(x => x.Configuration)
            .ThenInclude(x=>x.Configuration)
            .Select(x => x.Configuration)
            .ToDictionaryAsync(x=>x.Configuration.Key, x=>x.Configuration.Value);
    }
}
