/*
 * Lists states as id-and-name DTOs, optionally limited to one country, by passing a filter
 * expression to the repository and projecting the matches before returning them in a success
 * result.
 */
using Microsoft.EntityFrameworkCore;
using Lanvolio.Locations.Models.DTO;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Locations.Application.Requests.States;

public class GetStatesQuery : IQuery<List<StateDto>>
{
    public Guid? CountryId { get; set; }

    public class Handler(IRepository repository) : IQueryHandler<GetStatesQuery, List<StateDto>>
    {
        public async Task<IResult<List<StateDto>>> Handle(GetStatesQuery request, CancellationToken cancellationToken)
        {

            // With CountryId null the condition is always true and every state is returned;
            // otherwise only states of that country match.
            System.Linq.Expressions.Expression<Func<State, bool>> filter = x =>
            (request.CountryId == null || x.CountryId == request.CountryId);

            // When nothing matches, the result is an empty list.
            var states = await repository.GetAllAsync(filter)
            .Select(x => new StateDto
            {
                Id = x.Id,
                Name = x.Name,   
            }).ToListAsync();

            return await SuccessResult<List<StateDto>>.Create(states, "Fetched records successfully!");

        }
    }
}
