/*
 * Read helpers over events: a filtered, paginated listing of upcoming events, one event's details,
 * and the reaction summary that the comment handlers return after each change.
 */
using Lanvolio.Events.Application.Requests;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Repository.Extensions;

public static class EventQueryExtension
{
    public static async Task<PaginatedList<EventDto>> GetEventListing(this ILanvolioContext context, GetEventsQuery request,
        Guid userId)
    {
        // Filters apply in order: the request's query, category, going ids, the user-specific
        // filter, then upcoming events, before projection and pagination by Page and PageSize.
        return await context.Events
            .QueryBy(request)
            .CategoryFilter(request.EventType)
            .GoingFilter(request.GoingIds)
            .ApplyFilter(request, userId)
            .GetUpcomingEvents()
            .ProjectToPaginatedListAsync<Event, EventDto>(request.Page, request.PageSize);
    }

    public static async Task<EventDto> GetEventDetails(this ILanvolioContext context, Guid eventId, Guid userId)
    {
        // FirstAsync throws InvalidOperationException when no event has the id.
        return await context.Events.Where(x => x.Id == eventId).ProjectTo<Event, EventDto>().FirstAsync();
    }

    public static async Task<Models.Events.DTO.EventReactionSummaryDto> GetEventCommentDetails(
        this ILanvolioContext context, Guid eventId, Guid userId)
    {
        var summaryDto = await context.EventReactionSummaries.Where(x => x.Id == eventId)
            .ProjectToFirstOrDefaultAsync<EventReactionSummary, Models.Events.DTO.EventReactionSummaryDto>();
        // With no summary row the result is a new empty DTO, and the liked check is skipped.
        if (summaryDto is null) return new Models.Events.DTO.EventReactionSummaryDto();
        // The liked flag comes from a separate query for a Like reaction by the given user on this
        // event.
        summaryDto.HasLikedEvent = context.EventReactions.ReactionOf(eventId, ReactionType.Like, userId)
            .Any();
        return summaryDto;
    }
}
