/*
 * Lists local government areas as id-and-name DTOs, optionally narrowed by state and by country,
 * through one filter expression passed to the repository before the matches are returned in a
 * success result.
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

namespace Lanvolio.Locations.Application.Requests.LGA;

public class GetLgaQuery : IQuery<List<LgaDto>>
{
    public Guid? CountryId { get; set; }
    public Guid? StateId { get; set; }

    public class Handler(IRepository repository) : QueryHandler<GetLgaQuery, List<LgaDto>>
    {
        public override async Task<IResult<List<LgaDto>>> Handle(GetLgaQuery request, CancellationToken cancellationToken)
        {
            // A null filter value drops its condition: with only CountryId set, every area whose
            // state belongs to that country matches, and with neither set every area matches.
            System.Linq.Expressions.Expression<Func<Lga, bool>> filter = x =>
            (request.StateId == null || x.StateId == request.StateId)
            && (request.CountryId == null || x.State.CountryId == request.CountryId);

            // The projection comes before ToListAsync, so only Id and Name are read; when nothing
            // matches, the result is an empty list.
            var lgas = await repository.GetAllAsync(filter)
                .Select(x => new LgaDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    
                })
                .ToListAsync();

            return await SuccessResult<List<LgaDto>>.Create(lgas, "Fetched Records Successfully!");
        }

    }
}
