/*
 * Changes the name and description of an existing persona. The handler checks that the persona
 * exists and rejects a name already used by a different persona. It then applies UpdateProfile and
 * saves.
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
    public class UpdatePersonaCommand : ICommand
    {
        public string Name { get; set; }
        public string? Description { get; set; }
        public Guid PersonaId { get; set; }

        public class Handler(IPersonaRepository repo) : ICommandHandler<UpdatePersonaCommand>
        {
            public async Task<IResult> Handle(UpdatePersonaCommand request, CancellationToken cancellationToken)
            {
                var persona = await repo.GetByIdAsync(request.PersonaId);
                if (persona == null)
                    return ResultFactory.Error<bool>(ErrorMessages.NotFound("Persona"));

                // Leaving out the persona's own id lets it keep its current name. For example,
                // saving persona A as "Foodies" succeeds when only A has that name, but fails when
                // persona B already has it.
                var names = await repo.AnyAsync(u => u.Name == request.Name && u.Id != request.PersonaId);
                if (names)
                    return ResultFactory.Error<bool>(ErrorMessages.Duplicate("Persona name"));
                persona.UpdateProfile(request.Name,request.Description);

                repo.Update(persona);

                var result = await repo.SaveAllAsync();
                // Success needs a positive save count, and 0 returns "Unable to update Persona".
                return (result > 0)
                    ? ResultFactory.Success()
                    : ResultFactory.Error("Unable to update Persona");
            }
        }
    }
}
