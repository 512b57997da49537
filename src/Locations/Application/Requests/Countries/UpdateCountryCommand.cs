/*
 * Renames an existing country: it looks the country up by id, overwrites its name, marks it
 * updated and commits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Utility;
using Microsoft.Extensions.Options;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Locations.Application.Requests.Countries
{
    public class UpdateCountryCommand : ICommand
    {
        public Guid Id { get; set; }

        public string? Name { get; set; }

        public class Handler(IOptions<AppConfig> appConfig, IUnitOfWork<MainDbContext> dbContext) 
            : ICommandHandler<UpdateCountryCommand>
        {
            public async Task<IResult> Handle(UpdateCountryCommand request, CancellationToken cancellationToken)
            {
                var entity = await dbContext.Repository<Country>().FindAsync(request.Id);
                // An unknown id fails before anything is changed.
                if (entity is null) return Result.Failed("Invalid Country");
                // Name is copied unconditionally, so a request without a name sets the stored name
                // to null.
                entity.Name = request.Name;
                dbContext.Repository<Country>().Update(entity);
                await dbContext.CommitAsync();

                return Result.Success();
            }
        }
    }
}
