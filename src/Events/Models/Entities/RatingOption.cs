/*
 * Stored RatingOption row: a choice offered when rating, for events or event centres (Type).
 */
namespace Lanvolio.Events.Models.Entities;

public class RatingOption
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int Value { get; set; }
    public string Type { get; set; }
}
