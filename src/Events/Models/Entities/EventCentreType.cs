/*
 * Stored EventCentreType row: a kind of venue (a hangout), with its images and its personas.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreType(string name, string description)
{
    public Guid Id { get; set; }
    public string Name { get; set; } = name;
    public string Description { get; set; } = description;
    public ICollection<EventCentreMedia> Images { get; set; } = [];
    public ICollection<EventCentreTypePersona> EventCentreTypePersonaMappings { get; set; } = [];
}
