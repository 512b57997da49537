/*
 * Stored EventCentreTypePersona row: a centre type linked to a persona (one of the persona's hangouts).
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Lanvolio.Events.Models.Entities;

public class EventCentreTypePersona
{
    public Guid Id { get; set; }
    public Guid EventCenterTypeId { get; set; }
    public Guid PersonaId { get; set; }
    [ForeignKey(nameof(EventCenterTypeId))]
    public EventCentreType EventCentreType { get; set; }
}
