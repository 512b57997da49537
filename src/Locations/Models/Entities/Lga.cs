/*
 * A local government area of a state.
 */
namespace Lanvolio.Locations.Models.Entities;

public class Lga
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid StateId { get; set; }
    public State State { get; set; }
}
