/*
 * The kind of an EventCentreMedia image.
 */
namespace Lanvolio.Events.Models.Entities;

public enum ImageType
{
    Icon
}
