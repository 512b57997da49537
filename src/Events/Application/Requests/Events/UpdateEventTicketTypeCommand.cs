/*
 * Changes an existing ticket type in place. The handler loads the ticket by id, hands the
 * request's values to UpdateDetails, marks the ticket updated and saves. The updated ticket is
 * returned as a TicketTypeDto when the save reports changes.
 */
using FluentValidation;
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;


namespace Lanvolio.Events.Application.Requests.Events
{

    public class UpdateEventTicketTypeCommand : Command<TicketTypeDto>
    {
        public Guid TicketId { get; set; }

        public String Name { get; set; }

        public decimal Amount { get; set; }

        public string Description { get; set; }

        public int Quantity { get; set; }

        public class Handler(IEventRepository repo, IParticipantRepository participants, IPublisher publisher) : CommandHandler<UpdateEventTicketTypeCommand, TicketTypeDto>
        {
            public override async Task<IResult<TicketTypeDto>> Handle(UpdateEventTicketTypeCommand request, CancellationToken cancellationToken)
            {
                var ticket = await repo.GetTicketByIdAsync(request.TicketId);
                if (ticket is null)
                {
                    return ResultFactory.Error<TicketTypeDto>(ErrorMessages.EVENT_TICKET_NOT_FOUND);
                }
              
                // The arguments go in the order name, quantity, amount, description, which differs
                // from the property order on the command, so keep them matched to UpdateDetails
                // when adding fields.
                ticket.UpdateDetails(request.Name, request.Quantity, request.Amount,request.Description);
                repo.Update(ticket);
                var result = await repo.SaveAllAsync();
                // A positive save count returns a DTO built from the updated entity, and 0 returns
                // the "Unable to update ticket" error.
                return result > 0? ResultFactory.Success( new TicketTypeDto(ticket)) : ResultFactory.Error<TicketTypeDto>("Unable to update ticket. Please try again");

            }
        }
    }
}
