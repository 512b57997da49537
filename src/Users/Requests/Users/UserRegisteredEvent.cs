/*
 * Wires up delivery of the registration email. Publishing UserRegisteredEvent reaches the
 * handler's notification method, which sends a SendUserRegistrationNotificationMessage through the
 * mediator back to the same class. The request method then emails the user with the registration
 * template. A failed send is only written to the console and never reaches the caller.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Services;
using MediatR;

namespace Lanvolio.Users.Requests.Users;

internal record UserRegisteredEvent : INotification
{
    public UserRegisteredEvent(Models.Entities.User user)
    {
        User = user;
    }

    public Models.Entities.User User { get; }
}

internal class SendUserRegistrationNotificationMessage : IRequest<Unit>
{
    public SendUserRegistrationNotificationMessage(Models.Entities.User user)
    {
        User = user;
    }

    public Models.Entities.User User { get; }
    
}

internal class SendUserRegistrationNotificationMessageHandler(
    IEmailService emailService,
    IMediator mediator
) : IRequestHandler<SendUserRegistrationNotificationMessage, Unit>, INotificationHandler<UserRegisteredEvent>
{
    public async Task<Unit> Handle(SendUserRegistrationNotificationMessage request, CancellationToken cancellationToken)
    {
        // The recipient list holds only the registered user's own email address.
        if (!await emailService.SendNotification(EmailTemplate.SendUserOnRegister, request.User,
                new List<string>() { request.User.Email }))
        {
            Console.WriteLine("Email couldn't be sent, server error");
        }
        
        return Unit.Value;
    }

    public async Task Handle(UserRegisteredEvent notification, CancellationToken cancellationToken)
    {
        // Routing through mediator.Send lets the message request be sent on its own, apart from
        // the event.
        await mediator.Send(new SendUserRegistrationNotificationMessage(notification.User), cancellationToken);
    }
}
