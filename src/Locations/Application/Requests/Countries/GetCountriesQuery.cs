/*
 * Lists countries through the location query service, passing on the optional name and whether
 * states should be included.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lanvolio.Locations.Models.DTO;
using Lanvolio.Locations.Models.Queries;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Locations.Application.Requests.Countries
{
    public class GetCountriesQuery : IQuery<List<CountryDto>>
    {
        public string? Name { get; set; }

        /// <summary>
        /// Passed straight through along with Name; the handler does no filtering or loading of its
        /// own.
        /// </summary>
        public bool IncludeStates { get; set; }

        public class Handler(ILocationQueryService queryService) : IQueryHandler<GetCountriesQuery, List<CountryDto>>
        {
            public async Task<IResult<List<CountryDto>>> Handle(GetCountriesQuery request, CancellationToken cancellationToken)
            {
                return Result.Success(await queryService.GetCountries(request.Name, request.IncludeStates));
            }
        }
    }
}
