/*
 * The events jobs through POST /api/{name}, signed in: events with their ticket types, comments,
 * reactions, ratings, reminders, invites, cancelling and deleting; advert coverage entries; and the
 * answers for unknown ids and refused values.
 */
using System.Text.Json;

namespace Lanvolio.Tests;

/// <summary>
/// Exercises the events handlers, from one event's full life to the refusals, using a signed-in
/// account per test and the shared Api fixture. Events are created either as a multipart form with
/// a banner image or as JSON; start dates lie three days ahead. The venue test shows an offline
/// event created from free venue text leading to a new centre that carries the state and its
/// country. Invites are checked in the same outbox that UsersTests.Outbox reads.
/// </summary>
[Collection("api")]
public class EventsTests(Api api)
{
    /// <summary>
    /// Registers the account and logs in with UsersTests.Login, answering the access token from the
    /// login data.
    /// </summary>
    private async Task<string> SignIn(string email)
    {
        await UsersTests.Register(api, email);
        return (await UsersTests.Login(api, email)).Data().GetProperty("accessToken").GetString();
    }

    /// <summary>
    /// Recomputed on every read. Each use is about three days from now, and two reads in one call
    /// differ only by the time between them, so an end built from Start.AddHours stays after the
    /// start.
    /// </summary>
    private static DateTime Start => DateTime.UtcNow.AddDays(3);

    /// <summary>
    /// Answers the array under the given property of data, such as "items" or "comments", so
    /// Assert.Single and Assert.Contains can walk it.
    /// </summary>
    private static JsonElement[] Items(JsonElement result, string name) => result.Data().GetProperty(name).EnumerateArray().ToArray();

    [Fact]
    public async Task Events_are_created_listed_read_updated_ticketed_commented_reacted_rated_reminded_invited_cancelled_and_deleted()
    {
        var token = await SignIn("events@x.com");
        // Event type 1 with no venue. The dates use the "o" round-trip format, and a three-byte
        // file typed image/png goes up as the banner.
        var form = new MultipartFormDataContent
        {
            { new StringContent("Online show"), "title" }, { new StringContent("1"), "eventType" },
            { new StringContent(Start.ToString("o")), "startDate" }, { new StringContent(Start.AddHours(2).ToString("o")), "endDate" },
            { new ByteArrayContent([1, 2, 3]) { Headers = { ContentType = new("image/png") } }, "image", "show.png" }
        };
        var online = await api.PostForm("CreateEventCommand", form, token);
        // The create answer carries a non-empty banner URL, so the image upload went through.
        Assert.NotEmpty(online.Data().GetProperty("bannerImageUri").GetString());
        var countryId = (await api.Post("AddCountryCommand", new { name = "Fairland" })).Id();
        var type = (await api.Post("AddEventCenterTypeCommand", new { name = "Fairground" }, token)).Id();
        var venueId = (await api.Post("CreateEventCenterCommand", new { name = "Park", address = "1 Rd", countryId, eventCenterTypes = new[] { type } }, token)).Id();
        // A JSON create at the venue just made, with no eventType field sent.
        var eventId = (await api.Post("CreateEventCommand", new { title = "Fair", venueId, startDate = Start, endDate = Start.AddHours(5) }, token)).Id();

        // The search "Fair" finds one event; the online show's title does not contain it.
        Assert.Single(Items(await api.Post("GetEventsQuery", new { page = 1, pageSize = 10, searchQuery = "Fair" }, token), "items"));
        Assert.Contains(Items(await api.Post("GetEventsFeedQuery", new { page = 1, pageSize = 10 }, token), "items"), e => e.GetProperty("id").GetString() == eventId);
        Assert.True((await api.Post("UpdateEventCommand", new { eventId, title = "Big fair", venueId, startDate = Start, endDate = Start.AddHours(6) }, token)).Succeeded());
        Assert.Equal("Big fair", (await api.Post("GetEventDetailsQuery", new { eventId }, token)).Data().GetProperty("name").GetString());
        // The same update with totalTickets 50, and remainingTicketCount then reads 50 because no
        // ticket was sold.
        Assert.True((await api.Post("UpdateEventCommand", new { eventId, title = "Big fair", venueId, startDate = Start, endDate = Start.AddHours(6), totalTickets = 50 }, token)).Succeeded());
        Assert.Equal(50, (await api.Post("GetEventInsightQuery", new { eventId }, token)).Data().GetProperty("remainingTicketCount").GetInt32());

        var ticketId = (await api.Post("AddEventTicketTypeCommand", new { eventId, name = "VIP", amount = 50, quantity = 10 }, token)).Id();
        Assert.True((await api.Post("UpdateEventTicketTypeCommand", new { ticketId, name = "VVIP", amount = 80, quantity = 5 }, token)).Succeeded());
        // The ticket type is listed once, under its updated name.
        Assert.Equal("VVIP", Assert.Single((await api.Post("GetEventTicketTypesQuery", new { eventId }, token)).Data().EnumerateArray()).GetProperty("name").GetString());
        Assert.True((await api.Post("DeleteEventTicketTypeCommand", new { ticketTypeId = ticketId }, token)).Succeeded());

        await api.Post("AddEventCommentCommand", new { eventId, comment = "Nice" }, token);
        // Comments sit under "comments" in data rather than "items"; the single entry gives the
        // commentId used to edit and delete it.
        var comment = Assert.Single(Items(await api.Post("GetEventCommentQuery", new { eventId, page = 1, pageSize = 10 }, token), "comments"));
        var commentId = comment.GetProperty("commentId").GetString();
        Assert.True((await api.Post("UpdateEventCommentCommand", new { commentId, comment = "Very nice" }, token)).Succeeded());
        Assert.True((await api.Post("DeleteEventCommentCommand", new { commentId }, token)).Succeeded());

        // The first reaction answers a reactionsCount of 1.
        Assert.Equal(1, (await api.Post("ReactToEventCommand", new { eventId }, token)).Data().GetProperty("reactionsCount").GetInt32());
        Assert.True((await api.Post("RateEventCommand", new { eventId, rating = 4 }, token)).Succeeded());
        var insight = (await api.Post("GetEventInsightQuery", new { eventId }, token)).Data();
        // One like and a single rating of 4, so the insight's rating reads 4.0.
        Assert.Equal((1, 4.0), (insight.GetProperty("numberOfLikes").GetInt32(), insight.GetProperty("rating").GetDouble()));
        // The options query takes an empty body and must answer at least one option.
        Assert.NotEmpty((await api.Post("GetRatingOptionsQuery", new { }, token)).Data().EnumerateArray());

        Assert.True((await api.Post("SetEventReminderCommand", new { eventId, interval = 1 }, token)).Succeeded());
        Assert.True((await api.Post("DeleteEventReminderCommand", new { eventId }, token)).Succeeded());
        Assert.True((await api.Post("SendEventInviteCommand", new { eventId, contacts = new[] { new { email = "guest@x.com" } } }, token)).Succeeded());
        // The invite is written to the outbox as a message whose first line is "To: " plus the
        // guest's email.
        Assert.Contains(UsersTests.Outbox(), m => m.StartsWith("To: guest@x.com\n"));

        Assert.True((await api.Post("CancelEventCommand", new { eventId, reason = "Rain" }, token)).Succeeded());
        // An update after cancelling still succeeds, and the details then show status 1.
        Assert.True((await api.Post("UpdateEventCommand", new { eventId, title = "Rained off", venueId, startDate = Start, endDate = Start.AddHours(6) }, token)).Succeeded());
        Assert.Equal(1, (await api.Post("GetEventDetailsQuery", new { eventId }, token)).Data().GetProperty("status").GetInt32());
        // The online event is deleted by the id from its own create answer.
        Assert.True((await api.Post("DeleteEventCommand", new { eventId = online.Id() }, token)).Succeeded());
    }

    [Fact]
    public async Task An_offline_event_without_a_venue_id_is_held_at_its_venue_saved_as_a_new_centre()
    {
        var token = await SignIn("venue@x.com");
        var countryId = (await api.Post("AddCountryCommand", new { name = "Venueland" })).Id();
        var stateId = (await api.Post("AddStateCommand", new { name = "Lagos", countryId })).Id();
        // Event type 0, with the venue as free text and a state id but no venueId or countryId.
        var created = await api.Post("CreateEventCommand", new { title = "Expo", eventType = 0, venue = "Hall 7, Ikeja", stateId, startDate = Start, endDate = Start.AddHours(2) }, token);
        // Creation answers status 201.
        Assert.Equal(201, created.Status());
        var centre = Assert.Single(Items(await api.Post("GetEventCentersQuery", new { name = "Hall 7", pageSize = 10 }, token), "items"));
        // The new centre holds both ids, so the country is reached from the state even though no
        // countryId was sent.
        Assert.Equal((countryId, stateId), (centre.GetProperty("countryId").GetString(), centre.GetProperty("stateId").GetString()));
        // The event's eventCentreId is the id of the centre found by name.
        Assert.Equal(centre.GetProperty("id").GetString(), created.Data().GetProperty("eventCentreId").GetString());
    }

    [Fact]
    public async Task Unknown_ids_bad_ratings_and_repeated_cancels_and_deletes_are_refused()
    {
        var token = await SignIn("refused@x.com");
        var unknown = Guid.NewGuid();
        var eventId = (await api.Post("CreateEventCommand", new { title = "Gig", eventType = 1, startDate = Start, endDate = Start.AddHours(1) }, token)).Id();

        // An unknown event id is refused with the message "Invalid Event Id".
        Assert.Equal("Invalid Event Id", (await api.Post("RateEventCommand", new { eventId = unknown, rating = 3 }, token)).GetProperty("message").GetString());
        Assert.Equal(404, (await api.Post("GetEventDetailsQuery", new { eventId = unknown }, token)).Status());
        // An unknown addressId makes the update fail.
        Assert.False((await api.Post("UpdateEventCommand", new { eventId, title = "Gig", eventType = 1, addressId = unknown, startDate = Start, endDate = Start.AddHours(1) }, token)).Succeeded());
        // A rating of 9 is refused, while 4 was accepted in the first test.
        Assert.False((await api.Post("RateEventCommand", new { eventId, rating = 9 }, token)).Succeeded());
        Assert.False((await api.Post("RateEventCenterCommand", new { eventCenterId = unknown, rating = 3 }, token)).Succeeded());
        Assert.False((await api.Post("ReactToEventCommand", new { eventId = unknown }, token)).Succeeded());
        Assert.False((await api.Post("AddEventTicketTypeCommand", new { eventId = unknown, name = "VIP", amount = 5, quantity = 1 }, token)).Succeeded());
        Assert.False((await api.Post("DeleteEventTicketTypeCommand", new { ticketTypeId = unknown }, token)).Succeeded());
        Assert.Equal(404, (await api.Post("DeleteEventCommentCommand", new { commentId = unknown }, token)).Status());
        // Deleting a reminder that was never set fails.
        Assert.False((await api.Post("DeleteEventReminderCommand", new { eventId }, token)).Succeeded());
        // A contact whose email is malformed makes the invite fail.
        Assert.False((await api.Post("SendEventInviteCommand", new { eventId, contacts = new[] { new { email = "not-an-email" } } }, token)).Succeeded());

        Assert.True((await api.Post("CancelEventCommand", new { eventId, reason = "Ill" }, token)).Succeeded());
        // Cancelling an event that is already cancelled is refused.
        Assert.False((await api.Post("CancelEventCommand", new { eventId, reason = "Ill" }, token)).Succeeded());
        Assert.True((await api.Post("DeleteEventCommand", new { eventId }, token)).Succeeded());
        // A second delete of the same event is refused.
        Assert.False((await api.Post("DeleteEventCommand", new { eventId }, token)).Succeeded());
    }

    [Fact]
    public async Task A_coverage_entry_is_added_and_deleted_and_an_unknown_one_is_not_found()
    {
        // Sent without a token; the entry carries a name, a description and a minimum age.
        var added = await api.Post("AddEventCoverageCommand", new { name = "State", description = "One state", minAge = 18 });
        Assert.True(added.Succeeded());
        // The answer's data is the new id as a plain string.
        var id = added.Data().GetString();
        Assert.True((await api.Post("DeleteEventCoverageCommand", new { id })).Succeeded());
        // The second delete of the same id answers 404.
        Assert.Equal(404, (await api.Post("DeleteEventCoverageCommand", new { id })).Status());
    }
}
