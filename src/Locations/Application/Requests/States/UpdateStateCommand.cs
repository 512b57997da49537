/*
 * Updates a state's name and country: the handler loads the state by StateId, overwrites both
 * fields and saves.
 */
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Locations.Application.Requests.States;

public class UpdateStateCommand : ICommand
{
    public Guid StateId { get; set; }
    public string Name { get; set; }
    public Guid CountryId { get; set; }
  

    public class Handler(IRepository repository) : CommandHandler<UpdateStateCommand>
    {
        public override async Task<IResult> Handle(UpdateStateCommand request, CancellationToken cancellationToken)
        {
            var state = await repository.GetAsync<State>(x => x.Id == request.StateId);


            state.Name = request.Name;
            // CountryId is always overwritten, so a caller that omits it sets Guid.Empty, and
            // sending a different id moves the state to another country.
            state.CountryId = request.CountryId;

            await repository.SaveChangesAsync();

            return await SuccessResult.Create("State updated Successfully");
        }
    }
}
