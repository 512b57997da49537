/*
 * Lists the ticket types of one event, taking the event id through the constructor and returning
 * the repository's list inside a success result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentValidation;
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;

namespace Lanvolio.Events.Application.Requests.Events
{
    public class GetEventTicketTypesQuery(Guid eventId) : IQuery<List<TicketTypeDto>>
    {
        public Guid EventId { get; } = eventId;

        public class Handler(IEventRepository eventRepo) : IQueryHandler<GetEventTicketTypesQuery, List<TicketTypeDto>>
        {
            public async  Task<IResult<List<TicketTypeDto>>> Handle(GetEventTicketTypesQuery request, CancellationToken cancellationToken)
            {
                var types = await eventRepo.GetEventTicketTypesAsync(request.EventId);
                // Success is returned for whatever list the repository gives back, with no
                // separate check that the event exists.
                return ResultFactory.Success(types);
            }
        }
        
        
    }
}
