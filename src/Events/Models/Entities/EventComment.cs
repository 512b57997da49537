/*
 * Stored EventComment row: a user's comment on an event.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Lanvolio.Users.Models.Entities;

namespace Lanvolio.Events.Models.Entities;

public class EventComment
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public string Comment { get; set; }
    public Guid CommentBy { get; set; }
    /// <summary>
    /// Set to the local time when the object is built.
    /// </summary>
    public DateTime DateAdded { get; set; } = DateTime.Now;
    /// <summary>
    /// The user whose id is CommentBy.
    /// </summary>
    [ForeignKey(nameof(CommentBy))] public User SenderUser { get; set; }
}
