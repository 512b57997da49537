/*
 * Stored EventPersona row: a persona an event is meant for; and the age limits of personas.
 */
using Lanvolio.Utility.DTO.Results;

namespace Lanvolio.Events.Models.Entities;

public class EventPersona
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public Guid PersaonType { get; set; }

    public static Result<EventPersona> New(Guid eventId, Guid personaId) => Result.Success(new EventPersona { EventId = eventId, PersaonType = personaId });
}

/// <summary>The age limit of each persona an event is meant for, by persona id.</summary>
public static class EventPersonas
{
    public static readonly Dictionary<Guid, int> AgeLimits = [];
}
