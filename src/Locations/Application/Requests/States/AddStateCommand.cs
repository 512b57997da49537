/*
 * Creates a state within a country. The handler rejects a name already used in that country, adds
 * and saves the new entity, and returns its id and name in a success result.
 */
using Microsoft.EntityFrameworkCore;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Lanvolio.Locations.Models.DTO;
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanvolio.Locations.Repository.Repository;

namespace Lanvolio.Locations.Application.Requests.States;

public class AddStateCommand : ICommand<StateDto>
{
    public string Name { get; set; }
    public Guid CountryId { get; set; }

    public class Handler(IRepository repository) : CommandHandler<AddStateCommand, StateDto>
    {
        public override async Task<IResult<StateDto>> Handle(AddStateCommand request, CancellationToken cancellationToken)
        {
            // Uniqueness is per country, so the same state name may exist under two different
            // CountryId values; a clash throws DuplicateEntryException before anything is written.
            bool exists = await repository.ExistsAsync<State>(x => x.Name == request.Name && x.CountryId == request.CountryId);
            if (exists)
                throw new DuplicateEntryException($"{request.Name} already exists!");

            var state = new State
            {
                Name = request.Name,
                CountryId = request.CountryId
            };
            await repository.AddAsync(state);
            // Id is read from the entity after this save, since the handler does not assign it.
            await repository.SaveChangesAsync();

            // Map to DTO
            var dto = new StateDto
            {
                Id = state.Id,
                Name = state.Name

            };

            return await SuccessResult<StateDto>.Create(dto, "State created successfully");
        }
    }
}
