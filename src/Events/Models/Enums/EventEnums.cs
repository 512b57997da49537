/*
 * The kinds and states of an event: how it is paid for, where it is held, how far it has come, and
 * the role that receives event reminders.
 */
namespace Lanvolio.Events.Models.Enums;

public enum FundingType { Free, Paid }

public enum EventType { Offline, Online }

public enum EventStatus { Upcoming, Cancelled }

public static class UserRole
{
    /// <summary>The role whose members can be put on an event's contact list.</summary>
    public static class EventContactList
    {
        public static readonly Guid Id = new("00000000-0000-0000-0000-0000000000c1");
    }
}
