/*
 * Loads an event entity by id and maps it to an insight DTO, returning a failed result when the id
 * matches nothing.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Options;

namespace Lanvolio.Events.Application.Requests;

public class GetEventInsightQuery(Guid eventId) : IQuery<EventInsightDto>
{
    public Guid EventId => eventId;

    public class Handler(IOptions<AppConfig> configuration, IUnitOfWork<MainDbContext> dbContext)
        : IQueryHandler<GetEventInsightQuery, EventInsightDto>
    {
        public async Task<IResult<EventInsightDto>> Handle(GetEventInsightQuery request, CancellationToken cancellationToken)
        {
            var result = await dbContext.Repository<Event>().GetAsync(request.EventId);
            // A missing event gives a plain failed result with its own message rather than a
            // NotFound result.
            if (result is null) return Result.Failed<EventInsightDto>("Event not found");

            return Result.Success(result.ToDto());
        }
    }
}
