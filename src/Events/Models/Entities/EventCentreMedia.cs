/*
 * Stored EventCentreMedia row: an image of a centre type, of a kind, at a URL.
 */
namespace Lanvolio.Events.Models.Entities;

public class EventCentreMedia
{
    public Guid Id { get; set; }
    public ImageType Type { get; set; }
    public string GetUrl { get; set; }
}
