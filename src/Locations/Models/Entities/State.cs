/*
 * A state of a country.
 */
namespace Lanvolio.Locations.Models.Entities;

public class State
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid CountryId { get; set; }
    public Country Country { get; set; }
}
