/*
 * Stored Persona row: a kind of user, with the centre types (hangouts) linked to it.
 */
using Lanvolio.Events.Models.Entities;

namespace Lanvolio.Users.Models.Entities;

public class Persona(string name, string description)
{
    public Guid Id { get; set; }
    public string Name { get; set; } = name;
    public string Description { get; set; } = description;
    public ICollection<EventCentreTypePersona> Hangouts { get; set; } = [];

    public void UpdateProfile(string name, string description) => (Name, Description) = (name, description);
}
