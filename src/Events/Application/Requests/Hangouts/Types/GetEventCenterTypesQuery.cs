/*
 * Lists venue categories sorted by name and returns them as DTOs in a single success result. An
 * optional name filter keeps only categories whose name contains the given text.
 */
using Ardalis.GuardClauses;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Types;
public partial class GetEventCenterTypesQuery : IQuery<List<EventCenterTypeDto>>
{
    public string? Name { get; set; }

    public partial class Handler : IQueryHandler<GetEventCenterTypesQuery, List<EventCenterTypeDto>>
    {
        public async Task<IResult<List<EventCenterTypeDto>>> Handle(GetEventCenterTypesQuery request, CancellationToken cancellationToken)
        {
            Guard.Against.Null(request, nameof(request));
            // The entities are only projected and never saved, so they are read without change
            // tracking.
            var query = dbContext.EventCentreTypes!
                .AsNoTracking()
                .AsQueryable();

            // A null, empty or whitespace-only Name skips the filter and returns every category.
            if (!string.IsNullOrWhiteSpace(request.Name))
            {
                query = query.Where(x => x.Name.Contains(request.Name));
            }

            // Sorting comes before ProjectTo, so the ordering and the DTO projection are sent to
            // the database as one query. An empty table gives an empty list, which is still
            // reported as success.
            var eventCentreTypes = await query.OrderBy(x => x.Name)
                .ProjectTo<EventCenterTypeDto>(mapper.ConfigurationProvider)
                .ToListAsync(cancellationToken);

            return GlobalResult.Success(eventCentreTypes);
        }
    }
}
