/*
 * Deletes a persona by id. A missing persona gives a NotFound error; otherwise the entity is
 * removed and saved, and success depends on the save reporting a changed row.
 */
using System;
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
    public class DeletePersonaCommand(Guid id) : ICommand
    {
        /// <summary>
        /// Set once from the constructor argument; the property has no setter.
        /// </summary>
        public Guid Id { get; } = id;

        public class Handler(IPersonaRepository repo) : ICommandHandler<DeletePersonaCommand>
        {
           
            public async Task<IResult> Handle(DeletePersonaCommand request, CancellationToken cancellationToken)
            {
                var persona = await repo.GetByIdAsync(request.Id);
                if (persona == null)
                    return ResultFactory.Error(ErrorMessages.NotFound("Persona"));

                repo.Delete(persona);
                var result = await repo.SaveAllAsync();

                // A save count of 0 returns "Unable to delete Persona" instead of success.
                return (result > 0)
                    ? ResultFactory.Success()
                    : ResultFactory.Error("Unable to delete Persona");
            }
        }
    }
}
