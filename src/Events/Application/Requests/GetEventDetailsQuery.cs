/*
 * Returns one event's DTO through the event query service, wrapped in a result.
 */
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Queries;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Options;

namespace Lanvolio.Events.Application.Requests;

public class GetEventDetailsQuery(Guid eventId) : IQuery<EventDto>
{
    public Guid EventId => eventId;

    public class Handler(IOptions<AppConfig> configuration, IUnitOfWork<MainDbContext> dbContext, IEventQueryService queryService)
        : IQueryHandler<GetEventDetailsQuery, EventDto>
    {
        public async Task<IResult<EventDto>> Handle(GetEventDetailsQuery request, CancellationToken cancellationToken)
        {
            var dto = await queryService.GetEventDto(request.EventId);

            // A null DTO becomes a NotFound result with the shared EVENT_NOT_FOUND message, unlike
            // the insight query, which reports a plain failure.
            return dto is null ? Result.NotFound<EventDto>(ErrorMessages.EVENT_NOT_FOUND) : Result.Success(dto);
        }
    }
}
