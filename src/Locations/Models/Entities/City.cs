/*
 * A city of a state, optionally under one of its local government areas.
 */
namespace Lanvolio.Locations.Models.Entities;

public class City
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid StateId { get; set; }
    public Guid? LocalGovernmentId { get; set; }
}
