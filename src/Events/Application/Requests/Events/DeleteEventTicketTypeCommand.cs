/*
 * Deletes a single ticket type by id. The handler loads it through the event repository and
 * returns EVENT_TICKET_NOT_FOUND when it is absent; otherwise it deletes and saves.
 */
using System;
using System.Threading.Tasks;
using FluentValidation;
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using static Lanvolio.Events.Application.Requests.Events.UpdateEventTicketTypeCommand;

namespace Lanvolio.Events.Application.Requests.Events
{
    public class DeleteEventTicketTypeCommand : Command<bool>
    {
        /// <summary>
        /// Id of the ticket type to remove, looked up with GetTicketByIdAsync.
        /// </summary>
        public Guid TicketTypeId { get; set; }


        public class Handler(IEventRepository repo) : CommandHandler<DeleteEventTicketTypeCommand, bool>
        {
            public override async Task<IResult<bool>> Handle(DeleteEventTicketTypeCommand request, CancellationToken cancellationToken)
            {
                var ticket = await repo.GetTicketByIdAsync(request.TicketTypeId);
                if (ticket is null) {
                    return ResultFactory.Error<bool>(ErrorMessages.EVENT_TICKET_NOT_FOUND);
                }
                repo.Delete(ticket);
               
                var result = await repo.SaveAllAsync();
                // The result is true only when SaveAllAsync reports at least one affected row; a
                // count of 0 becomes an error result, not Success(false).
                return result > 0 ? ResultFactory.Success(true) : ResultFactory.Error<bool>("Unable to delete Event Ticket. Please try again");
            }
        }
    }
}
