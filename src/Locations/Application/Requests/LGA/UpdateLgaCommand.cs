/*
 * Renames a local government area: the handler loads it by LgaId, sets the new name and saves.
 */
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Locations.Application.Requests.LGA;

public class UpdateLgaCommand : ICommand
{
    public string Name { get; set; }
    public Guid LgaId { get; set; }
   
 

    public class Handler(IRepository repository) : CommandHandler<UpdateLgaCommand>
    {
        public override async Task<IResult> Handle(UpdateLgaCommand request, CancellationToken cancellationToken)
        {
            var lga = await repository.GetAsync<Lga>(x => x.Id == request.LgaId);

           
            // The name is changed on the loaded entity and saved without an UpdateModel call, so
            // the update relies on the repository tracking what GetAsync returns.
            lga.Name = request.Name;
           
           
            await repository.SaveChangesAsync();

            return await SuccessResult.Create("Local Government Area Updated Successfully");
        }
    }
}
