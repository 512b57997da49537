/*
 * The signed-in user's session, the payment channels, and the starting and updating of payments
 * over the main context.
 */
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Models.DTOs;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Services;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Payments.Application.Services.PaymentChannelService;

public record Session(Guid UserId, Guid? OrganisationId);

public interface ISessionService
{
    Session Session { get; }
}

public class SessionService(ICurrentUserProvider currentUser) : ISessionService
{
    /// <summary>
    /// Builds a new Session on every read from the current user's id, with OrganisationId always
    /// null.
    /// </summary>
    public Session Session => new(currentUser.GetUserId(), null);
}

public interface IPaymentChannelService
{
    Task<PaymentChannel> GetPaymentChannelById(int id);
    Task<List<PaymentChannel>> GetCorporatePaymentChannelAsync();
    Task<decimal> GetPaymentChargesAsync(string channelId);
    Task<string> GetChannelNameAsync(string channelId);
}

public class PaymentChannelService(MainDbContext context) : IPaymentChannelService
{
    /// <summary>
    /// FindAsync looks among tracked entities before querying; when no row has the id, it throws
    /// EntryNotFoundException.
    /// </summary>
    public async Task<PaymentChannel> GetPaymentChannelById(int id) =>
        await context.PaymentChannels.FindAsync(id) ?? throw new EntryNotFoundException("Payment channel not found");

    /// <summary>
    /// Lists every stored channel, with no filter.
    /// </summary>
    public Task<List<PaymentChannel>> GetCorporatePaymentChannelAsync() => context.PaymentChannels.ToListAsync();

    /// <summary>
    /// A channelId that is not a number, or that names no channel, gives a charge of 0 rather than
    /// an error, e.g. "1" gives the seeded card channel's 100 and "x" gives 0.
    /// </summary>
    public async Task<decimal> GetPaymentChargesAsync(string channelId) => (await Find(channelId))?.Charge ?? 0;

    /// <summary>
    /// Uses the same lookup; null when the id is not a number or has no channel.
    /// </summary>
    public async Task<string> GetChannelNameAsync(string channelId) => (await Find(channelId))?.Name;

    /// <summary>The channel of an id sent as text, or null when there is none.</summary>
    private async Task<PaymentChannel> Find(string channelId) =>
        int.TryParse(channelId, out var id) ? await context.PaymentChannels.FindAsync(id) : null;
}

public interface IPaymentService
{
    Task<IResult> InitializePaymentAsync(PaymentChannel paymentChannel, PaymentData payment);
    Task UpdatePaymentStatusForPaymentReference(string referenceNo, PaymentStatus status);
}

/// <summary>
/// Adds the payment to the context, unsaved, and answers the channel's provider's checkout URL;
/// the caller saves.
/// </summary>
public class PaymentService(MainDbContext context, IPaymentProviderFactory providers, ICurrentUserProvider currentUser) : IPaymentService
{
    /// <summary>
    /// Adds the payment as Pending under payment.UserId, then asks the channel's Provider for the
    /// checkout URL. If that call throws, the added payment stays tracked and unsaved in the
    /// context.
    /// </summary>
    public async Task<IResult> InitializePaymentAsync(PaymentChannel paymentChannel, PaymentData payment)
    {
        context.Payments.Add(new Payment
        {
            UserId = payment.UserId, Amount = payment.Amount, Reference = payment.PaymentReference,
            PaymentType = payment.PaymentType, Status = PaymentStatus.Pending
        });
        // The payer details come from the signed-in user, not from payment.UserId, so they
        // describe whoever made the request.
        var url = await providers.GetProvider(paymentChannel.Provider).GetPaymentUrl(new PaymentDetailsParam
        {
            Email = currentUser.GetEmail(), FirstName = currentUser.GetFirstName(), LastName = currentUser.GetLastName(),
            PhoneNo = currentUser.GetPhoneNumber(), Amount = payment.Amount, PaymentRef = payment.PaymentReference
        });
        return Result.Success(url);
    }

    public async Task UpdatePaymentStatusForPaymentReference(string referenceNo, PaymentStatus status)
    {
        // Takes the first payment with the reference and throws when there is none. Unlike
        // InitializePaymentAsync it saves at once, which also writes anything else pending in the
        // same context.
        var payment = await context.Payments.FirstOrDefaultAsync(x => x.Reference == referenceNo)
                      ?? throw new EntryNotFoundException("Payment not found");
        payment.Status = status;
        await context.SaveChangesAsync();
    }
}
