/*
 * Read checks and listings over the location sets of the main context.
 */
using Lanvolio.Locations.Models.DTO;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Locations.Models.Queries;

public interface ILocationQueryService
{
    Task<List<CityDto>> GetCities(Guid? stateId, Guid? lgaId);
    Task<List<CountryDto>> GetCountries(string name, bool includeStates);
}

public interface IStateQueryService
{
    Task<bool> StateExists(Guid stateId);
}

public interface ILocalGovernmentQueryService
{
    /// <summary>True when no LGA is named, or when the named one exists.</summary>
    Task<bool> LgaExistsInState(Guid? lgaId);
}

/// <summary>
/// None of its methods adds, changes or saves rows.
/// </summary>
public class LocationQueryService(MainDbContext context) : ILocationQueryService, IStateQueryService, ILocalGovernmentQueryService
{
    /// <summary>
    /// A null filter is skipped, so GetCities(null, null) lists every city. When both are given, a
    /// city must match both, so a state id paired with an LGA of another state gives an empty list.
    /// </summary>
    public Task<List<CityDto>> GetCities(Guid? stateId, Guid? lgaId) =>
        context.Cities.Where(c => (stateId == null || c.StateId == stateId) && (lgaId == null || c.LocalGovernmentId == lgaId))
            .Select(c => c.ToDto())
            .ToListAsync();

    /// <summary>
    /// A null name lists every country; otherwise the name must equal the stored name.
    /// </summary>
    public Task<List<CountryDto>> GetCountries(string name, bool includeStates) =>
        context.Countries.Where(c => name == null || c.Name == name)
            .Select(c => new CountryDto
            {
                Id = c.Id,
                Name = c.Name,
                States = includeStates ? c.States.Select(s => new StateDto { Id = s.Id, Name = s.Name }).ToList() : null
            })
            .ToListAsync();

    public Task<bool> StateExists(Guid stateId) => context.States.AnyAsync(s => s.Id == stateId);

    public async Task<bool> LgaExistsInState(Guid? lgaId) => lgaId == null || await context.Lgas.AnyAsync(l => l.Id == lgaId);
}
