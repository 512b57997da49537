/*
 * Lists personas, optionally filtered by name, each with the id, name and description of its
 * hangouts. The repository's GetFilteredByName does the filtering, and Entity Framework Core's
 * ToListAsync runs the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Users.Contracts.Database;
using Lanvolio.Utility.Services;
using Lanvolio.Events.Models.DTO;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests.Hangouts.Persona
{
    public class GetPersonasQuery : IQuery<List<PersonaDto>>
    {
        public String? Name { get; set; }

        public class Handler(IPersonaRepository repo) : IQueryHandler<GetPersonasQuery, List<PersonaDto>>
        {
            public async Task<IResult<List<PersonaDto>>> Handle(GetPersonasQuery request, CancellationToken cancellationToken)
            {
                var personas = repo.GetFilteredByName(request.Name);
                // The Select builds PersonaDto and nested PersonaHangoutDto objects inside the
                // query, so each hangout's name and description are read through its
                // EventCentreType navigation.
                return ResultFactory.Success(await personas.Select(it=>new PersonaDto(it.Id, it.Name, it.Description, it.Hangouts.Select(hg=>new PersonaHangoutDto(hg.EventCenterTypeId, hg.EventCentreType.Name, hg.EventCentreType.Description)).ToList())).ToListAsync());
            }
        }
    }
}
