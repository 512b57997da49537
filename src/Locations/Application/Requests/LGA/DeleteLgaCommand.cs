/*
 * Deletes a local government area by id: the handler removes it through the repository, commits
 * with SaveChangesAsync and returns a no-content success result.
 */
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Locations.Application.Requests.LGA;

public class DeleteLgaCommand : ICommand
{
    public Guid Id { get; set; }

    public class Handler(IRepository repository) : CommandHandler<DeleteLgaCommand>
    {
        public override async Task<IResult> Handle(DeleteLgaCommand request, CancellationToken cancellationToken)
        {
            var lga = await repository.GetAsync<Lga>(x => x.Id == request.Id);

            
            // Removal is keyed by request.Id alone, and the change is committed by the
            // SaveChangesAsync call that follows.
            await repository.RemoveAsync(request.Id);
            await repository.SaveChangesAsync();

            return await SuccessResult.CreateNoContent("Local Government Area deleted successfully");
        }
    }
}
