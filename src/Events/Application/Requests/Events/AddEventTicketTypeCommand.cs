/*
 * Adds a ticket type to an existing event. The handler loads the event and builds an EventTicket
 * from the request's name, amount, description and quantity. It attaches the ticket to the event's
 * Tickets collection, then saves. The ticket comes back as a TicketTypeDto only when the save
 * reports at least one changed row.
 */
using FluentValidation;
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.AspNetCore.Http;
using System;

namespace Lanvolio.Events.Application.Requests.Events
{
    public class AddEventTicketTypeCommand : Command<TicketTypeDto>
    {
        public Guid EventId { get; set; }

        public String Name { get; set; }

        public decimal Amount { get; set; }

        public string Description { get; set; }

        public int Quantity { get; set; }

        public class Handler(IEventRepository repo, IParticipantRepository participants, IPublisher publisher) : CommandHandler<AddEventTicketTypeCommand, TicketTypeDto>
        {
            public override async Task<IResult<TicketTypeDto>> Handle(AddEventTicketTypeCommand request, CancellationToken cancellationToken)
            {
                var @event = await repo.GetByIdAsync(request.EventId);
                if (@event is null)
                {
                    return ResultFactory.Error<TicketTypeDto>(ErrorMessages.EVENT_NOT_FOUND);
                }
                // The ticket points back to its event through Event and is also added to the
                // event's Tickets below, so both sides of the link are set before the save; the
                // event is already tracked, so the save adds the ticket alone.
                var ticket = new EventTicket()
                {
                    Amount = request.Amount,
                    Description = request.Description,
                    Name = request.Name,
                    Quantity = request.Quantity,
                    Event = @event
                };
                @event.Tickets.Add(ticket);
                var result = await repo.SaveAllAsync();
                // The save count decides the outcome: a count of 0 gives the "Unable to create
                // ticket" error, and any positive count gives the DTO.
                return result > 0? ResultFactory.Success( new TicketTypeDto(ticket)) : ResultFactory.Error<TicketTypeDto>("Unable to create ticket. Please try again");

            }
        }
    }
}
