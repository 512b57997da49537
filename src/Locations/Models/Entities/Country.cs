/*
 * A country and the states under it.
 */
namespace Lanvolio.Locations.Models.Entities;

public class Country
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<State> States { get; set; } = [];
}
