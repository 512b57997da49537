/*
 * Deletes a country by id: the handler removes the record through the repository, commits with
 * SaveChangesAsync and returns a no-content success result.
 */
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Locations.Application.Requests.Countries;

public class DeleteCountryCommand : ICommand
{
    public Guid Id { get; set; }

    public class Handler(IRepository repository) : ICommandHandler<DeleteCountryCommand>
    {
        public async Task<IResult> Handle(DeleteCountryCommand request, CancellationToken cancellationToken)
        {
            var country = await repository.GetAsync<Country>(x => x.Id == request.Id);

            
            // Removal is keyed by request.Id alone, and the change is committed by the
            // SaveChangesAsync call that follows.
            await repository.RemoveAsync(request.Id);
            await repository.SaveChangesAsync();

            return await SuccessResult.CreateNoContent("Country deleted successfully");
        }
    }
}
