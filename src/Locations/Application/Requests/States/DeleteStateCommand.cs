/*
 * Deletes a state by id: the handler removes the record through the repository, commits with
 * SaveChangesAsync and returns a no-content success result.
 */
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace Lanvolio.Locations.Application.Requests.States;

public class DeleteStateCommand : ICommand
{
    public Guid StateId { get; set; }

    public class Handler(IRepository repository) : CommandHandler<DeleteStateCommand>
    {
        public override async Task<IResult> Handle(DeleteStateCommand request, CancellationToken cancellationToken)
        {
            var state = await repository.GetAsync<State>(x => x.Id == request.StateId);

        
            // Removal is keyed by request.StateId alone, and the change is committed by the
            // SaveChangesAsync call that follows.
            await repository.RemoveAsync(request.StateId);
            await repository.SaveChangesAsync();

            return await SuccessResult.CreateNoContent("State deleted successfully");
        }
    }
}
