/*
 * The location jobs through POST /api/{name}: countries, states, LGAs and cities added, listed,
 * updated and deleted, with the duplicate and unknown-id answers.
 */
namespace Lanvolio.Tests;

/// <summary>
/// Covers adding, listing, updating and deleting countries, states, LGAs and cities, each as a
/// named command or query posted through the shared Api fixture, plus the answers for duplicates
/// and unknown ids. Tests in this xUnit collection share one injected Api instance, so anything one
/// test adds stays visible to the others. Every test therefore uses place names no other test uses;
/// a reused country name would hit the duplicate-name 409 checked below. The two helpers chain:
/// AddState first adds its own country, so a state never depends on rows another test made.
/// </summary>
[Collection("api")]
public class LocationsTests(Api api)
{
    /// <summary>
    /// Returns the new country's id as read from the response by Id(), for use as countryId in
    /// later calls.
    /// </summary>
    private async Task<string> AddCountry(string name) => (await api.Post("AddCountryCommand", new { name })).Id();

    /// <summary>
    /// Each state gets a fresh parent country named after it, e.g. AddState("Kano") first adds
    /// country "Kano Land" and then state "Kano" under it, so no two states from this helper share
    /// a country.
    /// </summary>
    private async Task<string> AddState(string name) =>
        (await api.Post("AddStateCommand", new { name, countryId = await AddCountry(name + " Land") })).Id();

    [Fact]
    public async Task Countries_are_added_listed_with_states_updated_and_deleted()
    {
        var id = await AddCountry("Benin");
        // The state is added under the new country so that the includeStates listing below has
        // exactly one child to find.
        await api.Post("AddStateCommand", new { name = "Oyo", countryId = id });

        // The query filters by country name, and includeStates asks for each country's states to
        // be nested in the result under "states".
        var listed = await api.Post("GetCountriesQuery", new { name = "Benin", includeStates = true });
        var country = Assert.Single(listed.Data().EnumerateArray());
        Assert.Equal("Oyo", Assert.Single(country.GetProperty("states").EnumerateArray()).GetProperty("name").GetString());

        Assert.True((await api.Post("UpdateCountryCommand", new { id, name = "Benin Republic" })).Succeeded());
        // Only the new name is queried, so a single match shows the rename stuck on the same row.
        Assert.Single((await api.Post("GetCountriesQuery", new { name = "Benin Republic" })).Data().EnumerateArray());

        // A second, separate country is deleted, leaving "Benin Republic" untouched for the checks
        // above.
        var other = await AddCountry("Togo");
        Assert.True((await api.Post("DeleteCountryCommand", new { id = other })).Succeeded());
        Assert.Empty((await api.Post("GetCountriesQuery", new { name = "Togo" })).Data().EnumerateArray());
    }

    [Fact]
    public async Task A_duplicate_country_state_or_lga_is_a_conflict()
    {
        await AddCountry("Chad");
        // A second add with the same country name is answered with status 409 rather than a second
        // row.
        Assert.Equal(409, (await api.Post("AddCountryCommand", new { name = "Chad" })).Status());

        var countryId = await AddCountry("Mali");
        await api.Post("AddStateCommand", new { name = "Kayes", countryId });
        // The state duplicate check is made within one country: the same name and the same
        // countryId give 409.
        Assert.Equal(409, (await api.Post("AddStateCommand", new { name = "Kayes", countryId })).Status());
        // AddState also adds country "Kano Land", so the LGA duplicate check runs under a state no
        // other test touches.
        var stateId = await AddState("Kano");
        await api.Post("AddLgaCommand", new { name = "Nassarawa", stateId });
        Assert.Equal(409, (await api.Post("AddLgaCommand", new { name = "Nassarawa", stateId })).Status());
    }

    [Fact]
    public async Task States_are_listed_by_country_updated_and_deleted()
    {
        var countryId = await AddCountry("Niger");
        var stateId = (await api.Post("AddStateCommand", new { name = "Zinder", countryId })).Id();

        // Updating a state takes stateId, the new name and the countryId together.
        Assert.True((await api.Post("UpdateStateCommand", new { stateId, name = "Maradi", countryId })).Succeeded());
        // Niger was created just above and holds only this state, so the country-filtered listing
        // must have exactly one entry.
        var state = Assert.Single((await api.Post("GetStatesQuery", new { countryId })).Data().EnumerateArray());
        Assert.Equal("Maradi", state.GetProperty("name").GetString());

        Assert.True((await api.Post("DeleteStateCommand", new { stateId })).Succeeded());
        Assert.Empty((await api.Post("GetStatesQuery", new { countryId })).Data().EnumerateArray());
    }

    [Fact]
    public async Task Lgas_are_listed_by_state_updated_and_deleted()
    {
        var countryId = await AddCountry("Ogun Land");
        var stateId = (await api.Post("AddStateCommand", new { name = "Ogun", countryId })).Id();
        var lgaId = (await api.Post("AddLgaCommand", new { name = "Abeokuta", stateId })).Id();

        // Unlike the state update, the LGA update takes only lgaId and the new name.
        Assert.True((await api.Post("UpdateLgaCommand", new { lgaId, name = "Ijebu" })).Succeeded());
        var lga = Assert.Single((await api.Post("GetLgaQuery", new { stateId })).Data().EnumerateArray());
        Assert.Equal("Ijebu", lga.GetProperty("name").GetString());
        // GetLgaQuery also filters by countryId; "Ogun Land" holds one state with one LGA, so the
        // result is single.
        Assert.Single((await api.Post("GetLgaQuery", new { countryId })).Data().EnumerateArray());

        // The delete command names its key "id", while the update above uses "lgaId".
        Assert.True((await api.Post("DeleteLgaCommand", new { id = lgaId })).Succeeded());
        Assert.Empty((await api.Post("GetLgaQuery", new { stateId })).Data().EnumerateArray());
    }

    [Fact]
    public async Task Cities_are_added_in_a_state_and_lga_listed_and_deleted()
    {
        var stateId = await AddState("Enugu");
        var lgaId = (await api.Post("AddLgaCommand", new { name = "Nsukka", stateId })).Id();
        var cityId = (await api.Post("AddCityCommand", new { name = "Nsukka Town", stateId, lgaId })).Id();

        // The listing is filtered by both state and LGA; both are new here, so exactly one city
        // matches.
        var city = Assert.Single((await api.Post("GetCitiesQuery", new { stateId, lgaId })).Data().EnumerateArray());
        Assert.Equal("Nsukka Town", city.GetProperty("name").GetString());

        Assert.True((await api.Post("DeleteCityCommand", new { cityId })).Succeeded());
        // After the delete, even the wider state-only filter finds no city.
        Assert.Empty((await api.Post("GetCitiesQuery", new { stateId })).Data().EnumerateArray());
    }

    [Fact]
    public async Task A_city_needs_a_known_state_and_lga()
    {
        var stateId = await AddState("Imo");
        var unknown = Guid.NewGuid();

        // The state is valid, so the LGA lookup is what fails, giving this message.
        var badLga = await api.Post("AddCityCommand", new { name = "Owerri", stateId, lgaId = unknown });
        Assert.Equal("City does not exist in LGAs", badLga.GetProperty("message").GetString());
        // With no lgaId sent and an unknown stateId, the state check gives its own message
        // instead.
        var badState = await api.Post("AddCityCommand", new { name = "Owerri", stateId = unknown });
        Assert.Equal("Invalid state", badState.GetProperty("message").GetString());
    }

    [Fact]
    public async Task Unknown_ids_get_the_handlers_not_found_answers()
    {
        var unknown = Guid.NewGuid();
        // An unknown country on update is answered with a message, which is what this check reads,
        // and not with a status.
        Assert.Equal("Invalid Country", (await api.Post("UpdateCountryCommand", new { id = unknown, name = "x" })).GetProperty("message").GetString());
        Assert.Equal(404, (await api.Post("DeleteCountryCommand", new { id = unknown })).Status());
        // A state update for an unknown id is refused with 404 even though no countryId is sent.
        Assert.Equal(404, (await api.Post("UpdateStateCommand", new { stateId = unknown, name = "x" })).Status());
        Assert.Equal(404, (await api.Post("UpdateLgaCommand", new { lgaId = unknown, name = "x" })).Status());
        // Deleting an unknown city is answered with a message and not with a 404 status.
        Assert.Equal("Invalid City specified", (await api.Post("DeleteCityCommand", new { cityId = unknown })).GetProperty("message").GetString());
    }
}
