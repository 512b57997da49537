/*
 * The invites of an event to be sent, and its handler: each invited contact is emailed the
 * event's name, dates and the id of the ticket kept for them.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Users.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests;

public class SendEventInviteMessage : INotification
{
    public Guid EventId { get; set; }
    public List<Guid> TicketInviteIds { get; set; }

    public class Handler(ILanvolioContext context, IEmailService emailService) : INotificationHandler<SendEventInviteMessage>
    {
        public async Task Handle(SendEventInviteMessage notification, CancellationToken cancellationToken)
        {
            var @event = await context.Events.FindAsync([notification.EventId], cancellationToken);
            var invites = await context.TicketInvites.Where(x => notification.TicketInviteIds.Contains(x.Id)).ToListAsync(cancellationToken);
            foreach (var invite in invites)
                await emailService.SendAsync(invite.Email, $"You are invited to {@event.Name}",
                    $"Hello {invite.FirstName}, you are invited to {@event.Name} from {@event.StartDate:f} to {@event.EndDate:f}. Your ticket: {invite.TicketId}");
        }
    }
}
