/*
 * The wallet and payment jobs through POST /api/{name}, signed in: against the gateway stand-in,
 * which answers every payment unpaid, and against a provider of the tests alone that answers paid.
 */
using System.Text.Json;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Application.Services;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Tests;

/// <summary>
/// Covers wallet funding and crediting, ticket purchases, event-centre boosts, payment history and
/// cancellation, all posted as signed-in commands through the shared Api fixture. Calls through api
/// use the app's normal payment provider, which the tests expect to report every payment as
/// unconfirmed. Calls through Paid() use a client whose host also registers PaidProvider, so the
/// same payments check as paid. Data written through either client is read back through the other,
/// so both reach the same stored state. Each test signs in with its own email, because a repeated
/// registration is refused.
/// </summary>
[Collection("api")]
public class PaymentsTests(Api api)
{
    /// <summary>A gateway that finds every payment paid; only these tests put it in.</summary>
    private class PaidProvider : IPaymentProvider
    {
        /// <summary>
        /// Name gives the provider the fixed label "paystack".
        /// </summary>
        public string Name => "paystack";
        /// <summary>
        /// Reports every payment as valid, whatever the reference or amount.
        /// </summary>
        public Task<bool> IsPaymentValid(string referenceNo, decimal amount) => Task.FromResult(true);
        /// <summary>
        /// Returns the fixed text "paid" in place of a checkout URL.
        /// </summary>
        public Task<string> GetPaymentUrl(PaymentDetailsParam paymentInfo) => Task.FromResult("paid");
    }

    /// <summary>
    /// ConfigureTestServices runs after the app's own registrations, so a single IPaymentProvider
    /// resolved from this host is PaidProvider, the last one added. Each call builds a new derived
    /// host and client.
    /// </summary>
    private HttpClient Paid() =>
        api.WithWebHostBuilder(b => b.ConfigureTestServices(s => s.AddScoped<IPaymentProvider, PaidProvider>())).CreateClient();

    /// <summary>
    /// Registers a new user and logs in, returning the access token; an email can only be used
    /// once, because a second registration gets 409.
    /// </summary>
    private async Task<string> SignIn(string email)
    {
        await UsersTests.Register(api, email);
        return (await UsersTests.Login(api, email)).Data().GetProperty("accessToken").GetString();
    }

    private static decimal Balance(JsonElement result) => result.Data().GetProperty("balance").GetDecimal();

    /// <summary>An event with one ticket type and an event centre, as (event, ticket type, centre).</summary>
    private async Task<(string, string, string)> EventAndCentre(string name, string token)
    {
        // Start and end are the same moment two days ahead, so the event lies in the future.
        var start = DateTime.UtcNow.AddDays(2);
        var eventId = (await api.Post("CreateEventCommand", new { title = name, eventType = 1, startDate = start, endDate = start }, token)).Id();
        // One ticket type priced 300 with 10 available; the price gives the totals checked below,
        // e.g. 2 tickets make 600.
        var ticketId = (await api.Post("AddEventTicketTypeCommand", new { eventId, name = "VIP", amount = 300, quantity = 10 }, token)).Id();
        // Adding a country takes no token; the centre needs a countryId.
        var countryId = (await api.Post("AddCountryCommand", new { name = name + " Land" })).Id();
        var type = (await api.Post("AddEventCenterTypeCommand", new { name = name + " Hall" }, token)).Id();
        // The centre is linked to exactly one centre type, the one added just above.
        var centre = (await api.Post("CreateEventCenterCommand", new { name, address = "1 Rd", countryId, eventCenterTypes = new[] { type } }, token)).Id();
        return (eventId, ticketId, centre);
    }

    [Fact]
    public async Task Against_the_stand_in_payments_start_but_are_refused_as_unpaid_and_can_be_cancelled_and_a_paid_credit_counts_once()
    {
        var token = await SignIn("wallet@x.com");
        // A newly signed-in user's wallet starts at zero.
        Assert.Equal(0, Balance(await api.Post("GetWalletDetailsQuery", new { }, token)));
        var funded = (await api.Post("FundMyWalletCommand", new { amount = 2500 }, token)).Data();
        var reference = funded.GetProperty("reference").GetString();
        // The payment URL has the form checkout/{reference}?amount={amount} on localhost:5000.
        Assert.Equal($"http://localhost:5000/checkout/{reference}?amount=2500", funded.GetProperty("paymentUrl").GetString());
        // Through the normal provider, the funding is not confirmed, so the credit is refused and
        // the balance below stays 0.
        Assert.Equal("Payment has not been confirmed", (await api.Post("CreditWalletCommand", new { referenceNo = reference }, token)).GetProperty("message").GetString());
        Assert.Equal(0, Balance(await api.Post("GetWalletDetailsQuery", new { }, token)));
        // The same reference is credited twice through a paid client. Both calls succeed, yet the
        // balance below is 2500, not 5000, so a reference adds to the wallet only once.
        Assert.True((await Api.Post(Paid(), "CreditWalletCommand", new { referenceNo = reference }, token)).Succeeded());
        Assert.True((await Api.Post(Paid(), "CreditWalletCommand", new { referenceNo = reference }, token)).Succeeded());
        Assert.Equal(2500, Balance(await api.Post("GetWalletDetailsQuery", new { }, token)));
        // That single credit leaves one transaction, marked "CR".
        Assert.Equal("CR", Assert.Single((await api.Post("GetWalletTransactionsQuery", new { pageSize = 10 }, token)).Data().GetProperty("items").EnumerateArray()).GetProperty("drCr").GetString());
        // A toDate of one day ago leaves out the transaction made today.
        Assert.Empty((await api.Post("GetWalletTransactionsQuery", new { pageSize = 10, toDate = DateTime.UtcNow.AddDays(-1) }, token)).Data().GetProperty("items").EnumerateArray());
        // Reads the database directly to check the stored transaction type for this reference.
        Assert.Equal("Credit", api.Read(db => db.WalletTransactions.Single(t => t.ReferenceNo == reference).TransactionType));

        var (eventId, ticketTypeId, centre) = await EventAndCentre("Stand", token);
        var details = (await api.Post("GetEventPaymentDetailsQuery", new { eventId, ticketTypeId, ticketCount = 2 }, token)).Data();
        // 2 tickets at 300 give a total of 600, with one payment channel offered.
        Assert.Equal((600m, 1), (details.GetProperty("totalAmount").GetDecimal(), details.GetProperty("availablePaymentChannels").GetArrayLength()));
        // The ticket channel id is sent as the string "1", while the boost below sends the number
        // 1.
        var ticket = (await api.Post("BuyEventTicketCommand", new { eventId, ticketTypeId, ticketCount = 2, paymentChannelId = "1" }, token)).Data();
        // The stored charge for this purchase is 700, not the 600 total that the details query
        // reported.
        Assert.Equal(700, api.Read(db => db.TicketPurchases.Single(t => t.ReferenceNo == ticket.GetProperty("referenceNo").GetString()).TotalChargeAmount));
        Assert.False((await api.Post("ConfirmTicketPurchaseCommand", new { referenceNo = ticket.GetProperty("referenceNo").GetString() }, token)).Succeeded());
        // The boost answer is a payment URL carrying the amount, here amount=700.
        Assert.Contains("amount=700", (await api.Post("BoostEventCenterCommand", new { eventCentreId = centre, paymentChannelId = 1, amount = 700 }, token)).Data().GetString());

        // At this point the user's payment history holds exactly two entries.
        var history = (await api.Post("GetPaymentHistoryQuery", new { }, token)).Data().GetProperty("items").EnumerateArray().ToArray();
        Assert.Equal(2, history.Length);
        // Through the normal provider, neither confirmation succeeds for the first history entry.
        Assert.False((await api.Post("ConfirmPaymentCommand", new { referenceNo = history[0].GetProperty("reference").GetString() }, token)).Succeeded());
        Assert.False((await api.Post("ConfirmEventCenterBoostPurchaseCommand", new { referenceNo = history[0].GetProperty("reference").GetString() }, token)).Succeeded());
        // A different user cannot cancel this user's payment and gets 404, as if it did not exist.
        Assert.Equal(404, (await api.Post("CancelPaymentCommand", new { paymentId = history[0].GetProperty("id").GetString() }, await SignIn("other@x.com"))).Status());
        Assert.True((await api.Post("CancelPaymentCommand", new { paymentId = history[1].GetProperty("id").GetString() }, token)).Succeeded());
        // The re-read history still has the cancelled entry at index 1, and its status now reads
        // 2.
        Assert.Equal(2, (await api.Post("GetPaymentHistoryQuery", new { }, token)).Data().GetProperty("items")[1].GetProperty("status").GetInt32());
    }

    [Fact]
    public async Task Each_funding_gets_its_own_reference_and_each_paid_credit_raises_the_balance()
    {
        var token = await SignIn("fund@x.com");
        // Two fundings in a row must get different references, so each can be credited on its own.
        var first = (await api.Post("FundMyWalletCommand", new { amount = 2500 }, token)).Data().GetProperty("reference").GetString();
        var second = (await api.Post("FundMyWalletCommand", new { amount = 800 }, token)).Data().GetProperty("reference").GetString();
        Assert.NotEqual(first, second);
        foreach (var referenceNo in new[] { first, second })
            Assert.True((await Api.Post(Paid(), "CreditWalletCommand", new { referenceNo }, token)).Succeeded());
        // Both credits count: 2500 + 800 = 3300.
        Assert.Equal(3300, Balance(await api.Post("GetWalletDetailsQuery", new { }, token)));
    }

    [Fact]
    public async Task Paid_ticket_purchases_boosts_and_payments_are_confirmed()
    {
        // One paid client is kept and reused for every confirmation in this test.
        var paid = Paid();
        var token = await SignIn("paid@x.com");
        var (eventId, ticketTypeId, centre) = await EventAndCentre("Paid", token);
        var ticket = (await api.Post("BuyEventTicketCommand", new { eventId, ticketTypeId, ticketCount = 1, paymentChannelId = "1" }, token)).Data();
        Assert.True((await Api.Post(paid, "ConfirmTicketPurchaseCommand", new { referenceNo = ticket.GetProperty("referenceNo").GetString() }, token)).Succeeded());
        // The boost's answer is not checked; only the payment it records is used below.
        await Api.Post(paid, "BoostEventCenterCommand", new { eventCentreId = centre, paymentChannelId = 1, amount = 700 }, token);
        // The test takes the first history entry as the boost's payment and uses its reference for
        // both confirmations below.
        var payment = (await api.Post("GetPaymentHistoryQuery", new { }, token)).Data().GetProperty("items")[0];
        var boost = payment.GetProperty("reference").GetString();
        Assert.True((await Api.Post(paid, "ConfirmPaymentCommand", new { referenceNo = boost }, token)).Succeeded());
        // Once a payment is confirmed, cancelling it is refused.
        Assert.False((await api.Post("CancelPaymentCommand", new { paymentId = payment.GetProperty("id").GetString() }, token)).Succeeded());
        // The boost purchase is confirmed with the same reference the payment confirmation used.
        Assert.True((await Api.Post(paid, "ConfirmEventCenterBoostPurchaseCommand", new { referenceNo = boost }, token)).Succeeded());
    }

    [Fact]
    public async Task Unknown_references_ids_and_channels_are_refused()
    {
        var token = await SignIn("unknown@x.com");
        var unknown = Guid.NewGuid();
        Assert.Equal(404, (await api.Post("ConfirmPaymentCommand", new { referenceNo = "nope" }, token)).Status());
        Assert.Equal(404, (await api.Post("ConfirmTicketPurchaseCommand", new { referenceNo = "nope" }, token)).Status());
        Assert.Equal(404, (await api.Post("ConfirmEventCenterBoostPurchaseCommand", new { referenceNo = "nope" }, token)).Status());
        Assert.Equal(404, (await api.Post("CancelPaymentCommand", new { paymentId = unknown }, token)).Status());
        // An unknown event centre on a boost is answered with 400, not the 404 the other lookups
        // give.
        Assert.Equal(400, (await api.Post("BoostEventCenterCommand", new { eventCentreId = unknown, paymentChannelId = 1, amount = 1 }, token)).Status());
        Assert.Equal(404, (await api.Post("GetEventPaymentDetailsQuery", new { eventId = unknown, ticketTypeId = unknown, ticketCount = 1 }, token)).Status());
        // With an unknown event, ticket type and channel "9", only the failure itself is checked,
        // not the status.
        Assert.False((await api.Post("BuyEventTicketCommand", new { eventId = unknown, ticketTypeId = unknown, ticketCount = 1, paymentChannelId = "9" }, token)).Succeeded());
        Assert.Equal("Payment not found or does not belong to user", (await api.Post("CreditWalletCommand", new { referenceNo = "nope" }, token)).GetProperty("message").GetString());
        // Sent with no token, funding finds no wallet and is answered with this message.
        Assert.Equal("wallet was not found", (await api.Post("FundMyWalletCommand", new { amount = 1 })).GetProperty("message").GetString());
    }
}
