/*
 * The event centre, centre type and persona jobs through POST /api/{name}, signed in, with the
 * duplicate and unknown-id answers.
 */
namespace Lanvolio.Tests;

/// <summary>
/// Exercises the personas, event centre types and event centres through their handlers, using the
/// shared Api fixture and a signed-in account where one is needed. One test links personas to
/// centre types and centre types to centres, then checks the persona filter on the centre list.
/// Another test deletes centres and personas that are still in use. The last test posts duplicates
/// and random ids with no token and checks the refusals and 404 answers.
/// </summary>
[Collection("api")]
public class EventCentresTests(Api api)
{
    [Fact]
    public async Task Personas_types_and_centres_are_created_linked_listed_updated_approved_and_deleted()
    {
        var userId = await UsersTests.Register(api, "centres@x.com");
        // UsersTests.Login answers the raw login result, so the token is dug out of its data here.
        var token = (await UsersTests.Login(api, "centres@x.com")).Data().GetProperty("accessToken").GetString();
        var p1 = (await api.Post("CreatePersonaCommand", new { name = "Foodies" }, token)).Id();
        var p2 = (await api.Post("CreatePersonaCommand", new { name = "Ravers" }, token)).Id();
        var t1 = (await api.Post("AddEventCenterTypeCommand", new { name = "Lounge" }, token)).Id();
        var t2 = (await api.Post("AddEventCenterTypeCommand", new { name = "Hall" }, token)).Id();
        // t1 is linked to both personas. t2 is never linked to any, which makes it the control for
        // the persona filter below.
        Assert.True((await api.Post("SetEventCenterTypePersonaCommand", new { eventCenterTypeId = t1, personaIds = new[] { p1, p2 } }, token)).Succeeded());

        // The country is added without a token and serves both centres.
        var countryId = (await api.Post("AddCountryCommand", new { name = "Ghana" })).Id();
        var c1 = (await api.Post("CreateEventCenterCommand", new { name = "Blue", address = "1 Rd", countryId, eventCenterTypes = new[] { t2 } }, token)).Id();
        var c2 = (await api.Post("CreateEventCenterCommand", new { name = "Red", address = "2 Rd", countryId, eventCenterTypes = new[] { t2 } }, token)).Id();
        // c1 is given t1; c2 stays on t2 alone.
        Assert.True((await api.Post("SetEventCenterTypesCommand", new { eventCenterId = c1, eventCenterTypeIds = new[] { t1 } }, token)).Succeeded());
        // The persona filter reaches centres through their types: p1 is tied to t1 and only c1
        // holds t1, so exactly one item comes back, and it is c1.
        var listed = await api.Post("GetEventCentersQuery", new { pageSize = 10, personas = new[] { p1 } }, token);
        Assert.Equal(c1, Assert.Single(listed.Data().GetProperty("items").EnumerateArray()).GetProperty("id").GetString());
        // The centre id goes in as locationId on this command.
        Assert.True((await api.Post("UpdateEventCenterCommand", new { locationId = c1, name = "Navy", address = "1 Rd", countryId }, token)).Succeeded());
        Assert.True((await api.Post("ApproveEventCenterCommand", new { eventCenterId = c1, status = 1, remark = "ok" }, token)).Succeeded());
        // A second approval of the same centre answers 404 instead of approving it again.
        Assert.Equal(404, (await api.Post("ApproveEventCenterCommand", new { eventCenterId = c1, status = 1 }, token)).Status());
        Assert.True((await api.Post("DeleteEventCenterCommand", new { id = c2 }, token)).Succeeded());

        Assert.True((await api.Post("SetUserPersonaCommand", new { userId, personaIds = new[] { p1 } }, token)).Succeeded());

        Assert.True((await api.Post("UpdateEventCenterTypeCommand", new { typeId = t2, name = "Great Hall" }, token)).Succeeded());
        // The filter "Great" matches only the renamed type, so the update above was stored.
        Assert.Single((await api.Post("GetEventCenterTypesQuery", new { name = "Great" }, token)).Data().EnumerateArray());
        Assert.True((await api.Post("UpdatePersonaCommand", new { personaId = p2, name = "Dancers" }, token)).Succeeded());
        var persona = Assert.Single((await api.Post("GetPersonasQuery", new { name = "Foodies" }, token)).Data().EnumerateArray());
        // Foodies is tied only to t1, whose name is Lounge, so its hangouts hold that single
        // entry.
        Assert.Equal("Lounge", Assert.Single(persona.GetProperty("hangouts").EnumerateArray()).GetProperty("name").GetString());
        Assert.True((await api.Post("DeleteEventCenterTypeCommand", new { id = t2 }, token)).Succeeded());
        // p2 is still linked to t1 when it is deleted, and the delete succeeds.
        Assert.True((await api.Post("DeletePersonaCommand", new { id = p2 }, token)).Succeeded());
    }

    [Fact]
    public async Task Centres_that_were_approved_or_rejected_or_hold_events_and_personas_that_users_chose_are_deleted()
    {
        var userId = await UsersTests.Register(api, "inuse@x.com");
        var token = (await UsersTests.Login(api, "inuse@x.com")).Data().GetProperty("accessToken").GetString();
        var countryId = (await api.Post("AddCountryCommand", new { name = "Togo" })).Id();
        var type = (await api.Post("AddEventCenterTypeCommand", new { name = "Patio" }, token)).Id();
        // Statuses 1 and 2 run through the same steps, each on a centre of its own.
        foreach (var status in new[] { 1, 2 })
        {
            var centre = (await api.Post("CreateEventCenterCommand", new { name = $"Used {status}", address = "3 Rd", countryId, eventCenterTypes = new[] { type } }, token)).Id();
            Assert.True((await api.Post("ApproveEventCenterCommand", new { eventCenterId = centre, status, remark = "seen" }, token)).Succeeded());
            var start = DateTime.UtcNow.AddDays(1);
            var eventId = (await api.Post("CreateEventCommand", new { title = "Held", venueId = centre, startDate = start, endDate = start }, token)).Id();
            // The centre is deleted while an event is held there, and the delete succeeds.
            Assert.True((await api.Post("DeleteEventCenterCommand", new { id = centre }, token)).Succeeded());
            // The event stays readable with its title after its centre is gone.
            Assert.Equal("Held", (await api.Post("GetEventDetailsQuery", new { eventId }, token)).Data().GetProperty("name").GetString());
        }

        var chosen = new[] { (await api.Post("CreatePersonaCommand", new { name = "Hikers" }, token)).Id(), (await api.Post("CreatePersonaCommand", new { name = "Readers" }, token)).Id() };
        Assert.True((await api.Post("SetUserPersonaCommand", new { userId, personaIds = chosen }, token)).Succeeded());
        // The persona is deleted while a user still has it chosen, and the delete succeeds.
        Assert.True((await api.Post("DeletePersonaCommand", new { id = chosen[0] }, token)).Succeeded());
    }

    [Fact]
    public async Task Duplicates_and_unknown_ids_are_refused()
    {
        // No token is sent in this test; the first create only sets up the duplicate.
        await api.Post("CreatePersonaCommand", new { name = "Gamers" });
        Assert.False((await api.Post("CreatePersonaCommand", new { name = "Gamers" })).Succeeded());
        var type = (await api.Post("AddEventCenterTypeCommand", new { name = "Arcade" })).Id();
        await api.Post("AddEventCenterTypeCommand", new { name = "Club" });
        Assert.False((await api.Post("AddEventCenterTypeCommand", new { name = "Arcade" })).Succeeded());
        // Renaming a type to the name another type already has answers 400.
        Assert.Equal(400, (await api.Post("UpdateEventCenterTypeCommand", new { typeId = type, name = "Club" })).Status());

        var unknown = Guid.NewGuid();
        Assert.Equal(404, (await api.Post("DeleteEventCenterCommand", new { id = unknown })).Status());
        Assert.Equal(404, (await api.Post("DeleteEventCenterTypeCommand", new { id = unknown })).Status());
        Assert.Equal(404, (await api.Post("UpdateEventCenterTypeCommand", new { typeId = unknown, name = "X" })).Status());
        // Only the failure is checked here, with no status code asserted.
        Assert.False((await api.Post("DeletePersonaCommand", new { id = unknown })).Succeeded());
        // An empty persona list still answers 404 for an unknown user, so the user is looked up
        // before the list is used.
        Assert.Equal(404, (await api.Post("SetUserPersonaCommand", new { userId = unknown, personaIds = Array.Empty<Guid>() })).Status());
    }
}
