/*
 * Returns one page of venues as DTOs, narrowed by optional filters on name text, country, state,
 * LGA, town and audience type. The filters are chained onto one query, projected to EventCenterDto
 * and paged by PaginatedListAsync using the request's Page and PageSize.
 */
using Ardalis.GuardClauses;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Locations;
public partial class GetEventCentersQuery : IPaginatedQuery<PaginatedList<EventCenterDto>>
{
    public string? Name { get; set; }
    public Guid? CountryId { get; set; }
    public Guid? StateId { get; set; }
    public Guid? LgaId { get; set; }
    public Guid? TownId { get; set; }
    public int Page { get; set; }
    public int PageSize { get; set; }
    public Guid[]? Personas { get; set; } = [];

    public partial class Handler : IPaginatedQueryHandler<GetEventCentersQuery, PaginatedList<EventCenterDto>>
    {
        public async Task<IResult<PaginatedList<EventCenterDto>>> Handle(GetEventCentersQuery request, CancellationToken cancellationToken)
        {
            Guard.Against.Null(request, nameof(request));

            // Each WhereIf pairs a predicate with a flag that is true only when that request field
            // has a value, and the null-forgiving operators inside the predicates lean on that
            // pairing. A venue passes the audience filter when any of its categories is linked to
            // any requested persona. For example, with Personas [P1], a venue whose category is
            // linked to P1 and P2 matches, while a venue with no categories does not.
            var query = dbContext.EventCentres
                .WhereIf(x => x.Name.Contains(request.Name!), !string.IsNullOrWhiteSpace(request.Name))
                .WhereIf(x => x.CountryId == request.CountryId!.Value, request.CountryId is not null)
                .WhereIf(x => x.StateId == request.StateId!.Value, request.StateId is not null)
                .WhereIf(x => x.LgaId == request.LgaId!.Value, request.LgaId is not null)
                .WhereIf(x => x.TownId == request.TownId!.Value, request.TownId is not null)
                .WhereIf(x => x.EventCentreTypeMappings!
                    .Any(typeMapping => typeMapping.EventCentreType!.EventCentreTypePersonaMappings!
                        .Any(personaMapping => request.Personas!.Contains(personaMapping.PersonaId))),!request!.Personas!.IsEmpty())
                .AsNoTracking()
                .ProjectTo<EventCenterDto>(mapper.ConfigurationProvider);

            // A page with no matches is still returned as success.
            var centersEvent = await query.ToPaginatedListAsync(request.Page, request.PageSize);
            return GlobalResult.Success(centersEvent);
        }
    }
}
