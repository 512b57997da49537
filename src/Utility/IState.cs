/*
 * The rules of which status an event may move to from the one it has: only an upcoming event
 * changes status.
 */
using Lanvolio.Events.Models.Enums;

namespace Lanvolio.Utility;

public interface IState
{
    bool CanMove(EventStatus from, EventStatus to);
}

public class EventState : IState
{
    public bool CanMove(EventStatus from, EventStatus to) => from == EventStatus.Upcoming && to != from;
}
