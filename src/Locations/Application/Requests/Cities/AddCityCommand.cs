/*
 * Adds a city under a state and, optionally, under a local government, after checking that both
 * exist. It then commits the city and returns its DTO. The two existence checks are built with the
 * Access helper, and both run before either outcome is acted on.
 */
using Lanvolio.Locations.Models.DTO;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Locations.Models.Queries;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Locations.Application.Requests.Cities
{
    public class AddCityCommand : Command<CityDto>
    {
        /// <summary>
        /// The Name of the city to be added
        /// </summary>
        public string Name { get; set; } = null!;

        /// <summary>
        /// Id of the local government this city is under
        /// </summary>
        public Guid? LgaId { get; set; }

        /// <summary>
        /// Id of the state that this city is under
        /// </summary>
        public Guid StateId { get; set; }

        public class Handler(IUnitOfWork<MainDbContext> dbContext, IStateQueryService stateQueryService,
            ILocalGovernmentQueryService lgaQueryService)
            : CommandHandler<AddCityCommand, CityDto>
        {
            public override async Task<IResult<CityDto>> Handle(AddCityCommand request, CancellationToken cancellationToken)
            {
                var lgaAccessChecker = new { request }.Access(x => x.request.LgaId, lgaQueryService.LgaExistsInState);
                var stateAccessChecker = new { request }.Access(x => x.request.StateId, stateQueryService.StateExists);

                // The checks are awaited one after the other, so the state query still runs when
                // the LGA check has already failed.
                var lgaAccess = await lgaAccessChecker.IsTrue();
                var stateAccess = await stateAccessChecker.IsTrue();

                // The LGA failure is reported first, so a request with both a bad LGA and a bad
                // state gets only the LGA message.
                if (!lgaAccess) return Result.Failed<CityDto>($"City does not exist in LGAs");
                if (!stateAccess) return Result.Failed<CityDto>($"Invalid state");

                var entity = new City()
                {
                    Name = request.Name,
                    StateId = request.StateId,
                    LocalGovernmentId = request.LgaId
                };

                await dbContext.Repository<City>().AddAsync(entity);
                await dbContext.CommitAsync();
                return Result.Success(entity.ToDto());
            }
        }
    }
}
