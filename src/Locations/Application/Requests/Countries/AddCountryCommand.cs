/*
 * Creates a country from a name and an optional id. The handler rejects a name that is already
 * stored, builds the entity, adds and saves it through the repository, and returns its id and name
 * in a success result.
 */
using Microsoft.EntityFrameworkCore;
using Lanvolio.Locations.Models.DTO;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Locations.Application.Requests.Countries;

public class AddCountryCommand : ICommand<CountryDto>
{
    public Guid? Id { get; set; }
    public string Name { get; set; }

    public class Handler(IRepository repository) : ICommandHandler<AddCountryCommand, CountryDto>
    {
        public async Task<IResult<CountryDto>> Handle(AddCountryCommand request, CancellationToken cancellationToken)
        {
            // The duplicate check runs before anything is added, so a repeated name throws
            // DuplicateEntryException and nothing is saved.
            bool exists = await repository.ExistsAsync<Country>(x => x.Name == request.Name);
            if (exists)
                throw new DuplicateEntryException($"{request.Name} Already Exists!");

            // An id supplied by the caller is kept; when Id is null, a fresh Guid is generated
            // instead.
            var country = new Country
            {
                Id = request.Id ?? Guid.NewGuid(),
                Name = request.Name,
            };

            await repository.AddAsync(country);
            await repository.SaveChangesAsync();

            // Map to DTO
            var dto = new CountryDto
            {
                Id = country.Id,
                Name = country.Name,
                
            };

            return await SuccessResult<CountryDto>.Create(dto, "Country created successfully");
        }
    }

}
