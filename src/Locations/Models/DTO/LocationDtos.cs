/*
 * What the location requests answer.
 */
using Lanvolio.Locations.Models.Entities;

namespace Lanvolio.Locations.Models.DTO;

/// <summary>
/// States is null rather than empty when GetCountries is called with includeStates false, so a null
/// list means the states were not loaded.
/// </summary>
public class CountryDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<StateDto> States { get; set; }
}

public class StateDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class LgaDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class CityDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid StateId { get; set; }
    public Guid? LgaId { get; set; }
}

public static class LocationDtoExtensions
{
    /// <summary>
    /// LgaId takes the entity's LocalGovernmentId under another name, and is null when the city
    /// sits under no LGA.
    /// </summary>
    public static CityDto ToDto(this City city) =>
        new() { Id = city.Id, Name = city.Name, StateId = city.StateId, LgaId = city.LocalGovernmentId };
}
