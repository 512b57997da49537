/*
 * Stored EventCentreTypeMapping row: a venue given a centre type.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Lanvolio.Events.Models.Entities;

public class EventCentreTypeMapping
{
    public Guid Id { get; set; }
    public Guid EventCenterId { get; set; }
    public Guid EventCenterTypeId { get; set; }
    [ForeignKey(nameof(EventCenterTypeId))]
    public EventCentreType EventCentreType { get; set; }
}
