/*
 * Assigns a set of personas to a user and activates the account. The handler loads the user,
 * answering not-found if the user is missing. It then looks up each persona id in order, and the
 * first unknown id is logged and ends the request before anything changes. With every persona
 * found, it sets them, marks the account Active and saves. Exceptions inside the try are rethrown
 * as OperationFailedException.
 */
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Logging;

namespace Lanvolio.Users.Application.Requests.Users;
public partial class SetUserPersonaCommand : ICommand
{
   public Guid UserId { get; set; }
   public Guid[] PersonaIds { get; set; }

   public partial class Handler : ICommandHandler<SetUserPersonaCommand>
    {
        public async Task<IResult> Handle(SetUserPersonaCommand request, CancellationToken cancellationToken)
        {
            var user = await _uow.UserRepository.GetUserByIdAsync(request.UserId);
            
            if (user is null) 
            {
                return Result.NotFound("User not found.");
            }
            
            var saved = false;
            try
            {   
                // The list is sized to the id count, and a repeated id is looked up and added once
                // per occurrence.
                List<Persona> personaList = new(request.PersonaIds.Length);
                var personaRepository = _uow.PersonaRepository;
                
                foreach(var personaId in request.PersonaIds)
                {
                    var persona = await personaRepository.GetByIdAsync(personaId);
                    if(persona is null) 
                    {
                        _logger.LogError("Persona '{persona_id} requested by '{user}' does not exist.", personaId, user.UserName);
                        // Returning here leaves the user unchanged, since SetPersonas has not run
                        // yet.
                        return Result.NotFound("Invalid persona.");
                    }
                    personaList.Add(persona);
                }

                user.SetPersonas(personaList);
                user.AccountStatus = AccountStatus.Active;

                // saved is assigned inside the return expression so the finally block can tell
                // whether rows were written. It stays false when an exception is thrown.
                return Result.Success(saved = await _uow.SaveChangesAsync() > 0);
            }
            catch(Exception e) 
            {   
                throw new OperationFailedException("An error occured while setting your persona(s). Please try again later.", e);
            }
            finally 
            {
                // Activation is logged only after a save that wrote rows.
                if(saved && user.AccountStatus is  AccountStatus.Active)
                {
                    _logger.LogInformation("{user} user account activated.", user.UserName);
                }
            }
        }
    }
}
