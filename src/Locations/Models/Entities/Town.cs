/*
 * A town.
 */
namespace Lanvolio.Locations.Models.Entities;

/// <summary>
/// Held in the Towns set; unlike City, it has no state or LGA key.
/// </summary>
public class Town
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
