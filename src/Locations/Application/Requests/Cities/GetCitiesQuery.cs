using Lanvolio.Locations.Models.DTO;
using Lanvolio.Locations.Models.Queries;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Locations.Application.Requests.Cities
{
    public class GetCitiesQuery : IQuery<List<CityDto>>
    {
        /// <summary>
        /// Id of the local government this city is under
        /// </summary>
        public Guid? LgaId { get; set; }

        /// <summary>
        /// Id of the state that this city is under
        /// </summary>
        public Guid? StateId { get; set; }

        public class Handler(ILocationQueryService queryService) 
            : IQueryHandler<GetCitiesQuery, List<CityDto>>
        {
            public async Task<IResult<List<CityDto>>> Handle(GetCitiesQuery request, CancellationToken cancellationToken)
            {
                var data = await queryService.GetCities(request.StateId, request.LgaId);
                return Result.Success(data);
            }
        }
    }
}
