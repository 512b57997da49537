/*
 * Removes an event by id, then publishes the domain notifications the event entity has gathered so
 * other handlers can react. The lookup, delete and save all run before any publishing.
 */
using System;
using System.Threading.Tasks;
using FluentValidation;
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;

namespace Lanvolio.Events.Application.Requests.Events
{
    public record DeleteEventCommand(Guid EventId) : ICommand, IRequest<IResult>;
    public class DeleteEventCommandHandler(IEventRepository eventRepository, IPublisher publisher)
     : ICommandHandler<DeleteEventCommand>
    {
        public async Task<IResult> Handle(DeleteEventCommand request, CancellationToken cancellationToken)
        {
            var evnt = await eventRepository.GetByIdAsync(request.EventId);
            if (evnt == null)
            {
                // When no event has the id, an error result is returned, and nothing is deleted or
                // published.
                return ResultFactory.Error(ErrorMessages.EVENT_NOT_FOUND);
            }
            eventRepository.Delete(evnt);
            var result = await eventRepository.SaveAllAsync() > 0;
            if (!result)
                return ResultFactory.Error(ErrorMessages.SaveChangesFailedError);
            
            // Each notification returned by PopDomainEvents is awaited through the MediatR
            // publisher with the request's cancellation token.
            foreach (var evt in evnt.PopDomainEvents())
            {
                await publisher.Publish(evt, cancellationToken);
            }
            return ResultFactory.Success();
        }
    }

    //when event is deleted
    public record EventDeletedEvent(Event Event) : INotification;
}
