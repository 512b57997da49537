/*
 * Stored EventCentre row: a venue with its location, its centre types and its approval decisions.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentre
{
    public Guid Id { get; set; }
    /// <summary>
    /// The owner's user id and the key of Owner. The owner filter in EventFilters and
    /// EventDto.UserId both read it.
    /// </summary>
    public Guid CreatedBy { get; set; }
    public DateTime DateCreated { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Address { get; set; }
    public Guid? StateId { get; set; }
    /// <summary>
    /// The country is required, matching ValidateLocation, which checks the country every time and
    /// the others only when given.
    /// </summary>
    public Guid CountryId { get; set; }
    public Guid? LgaId { get; set; }
    public Guid? TownId { get; set; }
    public double? CenterLat { get; set; }
    public double? CenterLong { get; set; }
    public double Rating { get; set; }
    [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(CreatedBy))]
    public Users.Models.Entities.User Owner { get; set; }
    /// <summary>
    /// The mapping rows point back to this centre through their EventCenterId.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(EventCentreTypeMapping.EventCenterId))]
    public ICollection<EventCentreTypeMapping> EventCentreTypeMappings { get; set; } = [];
    public ICollection<EventCentreApproval> Approvals { get; set; } = [];
}
