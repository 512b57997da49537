using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility;
using MediatR;
using System;

namespace Lanvolio.Events.Application.Requests.Events
{
    //when an event is cancelled
    public record EventCancelledEvent(CancelEventCommand Command, DateTime DateCancelled, UserIdentity User, Event @event) : INotification;
}
