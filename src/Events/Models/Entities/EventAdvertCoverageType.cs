/*
 * Stored EventAdvertCoverageType row: a coverage an event's advert can be bought for.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventAdvertCoverageType
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int MinAge { get; set; }
}
