/*
 * Stored RatingOption row.
 */
namespace Lanvolio.Events.Models.Entities;

public class RatingOption
{
    public Guid Id { get; set; }
}
