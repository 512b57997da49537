/*
 * Creates a persona after checking that no stored persona already has the same name, then saves it
 * and returns a PersonaDto. The returned DTO passes null for hangouts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Users.Contracts.Database;
using Lanvolio.Utility.Services;
using Lanvolio.Events.Models.DTO;

namespace Lanvolio.Events.Application.Requests.Hangouts.Persona
{
    public class CreatePersonaCommand : ICommand<PersonaDto>
    {
        public string Name { get; set; }
        public string? Description { get; set; }

        public class Handler(IPersonaRepository repo)
            : ICommandHandler<CreatePersonaCommand, PersonaDto>
        {
            public async Task<IResult<PersonaDto>> Handle(CreatePersonaCommand request, CancellationToken cancellationToken)
            {
                var persona = new Users.Models.Entities.Persona(request.Name, request.Description);
                // The name check is an equality test run by the repository's AnyAsync, and a
                // duplicate returns an error before anything is added.
                var exists = await repo.AnyAsync(u => u.Name == request.Name);
                if (exists)
                    return ResultFactory.Error<PersonaDto>(ErrorMessages.Duplicate("Persona name"));

                repo.Add(persona);

                var result = await repo.SaveAllAsync();
                // Hangouts are null in the returned DTO, not an empty list. A save count of 0
                // returns "Unable to create Persona" instead of the DTO.
                return (result > 0)
                    ? ResultFactory.Success(new PersonaDto(persona.Id,persona.Name, persona.Description,null))
                    : ResultFactory.Error<PersonaDto>("Unable to create Persona");
            }
        }
    }
}
