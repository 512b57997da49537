/*
 * Stored EventAdvertCoverageType row.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventAdvertCoverageType
{
    public Guid Id { get; set; }
}
