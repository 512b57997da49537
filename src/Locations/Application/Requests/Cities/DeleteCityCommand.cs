/*
 * Deletes a city by the id taken from the route and commits, failing when no city has that id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.AspNetCore.Mvc;

namespace Lanvolio.Locations.Application.Requests.Cities
{
    public class DeleteCityCommand : Command
    {
        /// <summary>
        /// CityId is bound from the route value rather than from the request body.
        /// </summary>
        [FromRoute]
        public Guid CityId { get; set; }

        public class Handler(IUnitOfWork<MainDbContext> dbContext) 
            : CommandHandler<DeleteCityCommand>
        {
            public override async Task<IResult> Handle(DeleteCityCommand request, CancellationToken cancellationToken)
            {
                var entity = await dbContext.Repository<City>().FindAsync(request.CityId);
                // An unknown id returns a failed result with a message instead of attempting the
                // delete.
                if (entity is null) return Result.Failed("Invalid City specified");

                dbContext.Repository<City>().Delete(entity);
                await dbContext.CommitAsync();
                return Result.Success();
            }
        }
    }
}
