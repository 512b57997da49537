/*
 * A notification for a user, published by the handlers.
 */
using MediatR;

namespace Lanvolio.Users.Events;

public record NotificationEvent(string Type, string Title, string Message, string Image, Guid UserId) : INotification;
