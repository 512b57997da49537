/*
 * What the event centre, centre type and persona jobs answer.
 */
namespace Lanvolio.Events.Models.DTO;

/// <summary>
/// Only CountryId is required; the state, LGA and town may be absent, as in EventCentre.
/// </summary>
public class EventCenterDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Address { get; set; }
    public Guid CountryId { get; set; }
    public Guid? StateId { get; set; }
    public Guid? LgaId { get; set; }
    public Guid? TownId { get; set; }
}

/// <summary>
/// The mapping fills IconUrl from the type's first Icon image.
/// </summary>
public record EventCenterTypeDto(Guid Id, string Name, string Description, string IconUrl);

/// <summary>
/// Hangouts lists the centre types linked to the persona.
/// </summary>
public record PersonaDto(Guid Id, string Name, string Description, List<PersonaHangoutDto> Hangouts);

public record PersonaHangoutDto(Guid Id, string Name, string Description);
