/*
 * Creates a local government area under a given state. The handler refuses a name already used
 * within that state, adds and saves the new entity, then maps it to a DTO holding its id and name.
 */
using Microsoft.EntityFrameworkCore;
using Lanvolio.Locations.Models.DTO;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanvolio.Locations.Repository.Repository;

namespace Lanvolio.Locations.Application.Requests.LGA;

public class AddLgaCommand : ICommand<LgaDto>
{
    public string Name { get; set; }  
    public Guid StateId { get; set; }

    public class Handler(IRepository repository) : ICommandHandler<AddLgaCommand, LgaDto>
    {
        public async Task<IResult<LgaDto>> Handle(AddLgaCommand request, CancellationToken cancellationToken)
        {
            // Uniqueness is checked per state, so a name already stored under state A is still
            // accepted under state B; a clash throws DuplicateEntryException before anything is
            // written.
            bool exists = await repository.ExistsAsync<Lga>(x => x.Name == request.Name && x.StateId == request.StateId);
            if (exists)
                throw new DuplicateEntryException($"{request.Name} Already Exists!");

            var lga = new Lga
            {
                Name = request.Name,
                StateId = request.StateId
            };

            await repository.AddAsync(lga);
            // The handler never assigns Id itself, so the DTO built below carries whatever Id the
            // entity holds after this save.
            await repository.SaveChangesAsync();

            // Map to DTO
            var dto = new LgaDto
            {
                Id = lga.Id,
                Name = lga.Name,              
               

            };

            return await SuccessResult<LgaDto>.Create(dto, "LGA created successfully");
        }
    }
}
