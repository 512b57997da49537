/*
 * Returns one page of events as DTOs. The handler passes the page number, page size and search
 * text to GetAll, along with a filter that EventSearch builds from the query's event, user, date
 * range, location and event type values.
 */
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Events.Models.Enums;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests;

public class GetEventsQuery : IPaginatedQuery<PaginatedList<EventDto>>
{
    public Guid? EventId { get; set; }
    public Guid? CountryId { get; set; }
    public Guid? StateId { get; set; }
    public Guid? TownId { get; set; }
    public Guid? LgaId { get; set; }
    public int Page { get; set; }
    public int PageSize { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string? SearchQuery { get; set; }
    public Guid[] PersonaIds { get; set; }
    public EventType? EventType { get; set; }
    public Guid[] GoingIds { get; set; }

    public class Handler : HandlerBase, IPaginatedQueryHandler<GetEventsQuery, PaginatedList<EventDto>>
    {
        public async Task<IResult<PaginatedList<EventDto>>> Handle(GetEventsQuery request,
            CancellationToken cancellationToken)
        {
            // EventSearch is awaited before GetAll runs, so the filter is complete when the paged
            // query is built. Null ids and dates are passed on as given.
            var events = await GetAll(
                    new(request.Page, request.PageSize, request.SearchQuery),
                    search: await request.EventSearch<Event, EventDto>(request.EventId, request.UserId,
                        request.StartDate, request.EndDate, request.LgaId, request.TownId, request.StateId,
                        request.CountryId, request.EventType)
                );
            return Success(events);
        }
    }
}
