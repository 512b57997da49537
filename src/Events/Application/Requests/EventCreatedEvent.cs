/*
 * Notification carrying a committed event's id and the command that created it.
 */
using MediatR;

namespace Lanvolio.Events.Application.Requests;

public record EventCreatedEvent(Guid EventId, CreateEventCommand Command) : INotification;
