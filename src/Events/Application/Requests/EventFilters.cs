/*
 * The filters of the event listings: the search text and personas of the request, the kind,
 * the chosen events, place, dates and the venue owner, and events still to come; and the search
 * that GetEventsQuery pages.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Events.Models.Enums;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Events.Application.Requests;

public static class EventFilters
{
    /// <summary>
    /// Keeps events whose Name contains the search text, and events that have an EventPersona row
    /// whose PersaonType is in PersonaIds. When PersonaIds is null, the comparison `null &gt; 0` is
    /// false, so a null array and an empty array both skip the persona filter.
    /// </summary>
    public static IQueryable<Event> QueryBy(this IQueryable<Event> query, GetEventsQuery request)
    {
        // personas is a query over the context, not a loaded list, so the Any test becomes part of
        // the event query.
        var personas = HandlerBase.Services.Value!.GetRequiredService<ILanvolioContext>().EventPersonas;
        return query.WhereIf(x => x.Name.Contains(request.SearchQuery), !string.IsNullOrEmpty(request.SearchQuery))
            .WhereIf(x => personas.Any(p => p.EventId == x.Id && request.PersonaIds.Contains(p.PersaonType)), request.PersonaIds?.Length > 0);
    }

    public static IQueryable<Event> CategoryFilter(this IQueryable<Event> query, EventType? type) =>
        query.WhereIf(x => x.Type == type, type != null);

    /// <summary>
    /// A null or empty id array leaves the query unchanged.
    /// </summary>
    public static IQueryable<Event> GoingFilter(this IQueryable<Event> query, Guid[] eventIds) =>
        query.WhereIf(x => eventIds.Contains(x.Id), eventIds?.Length > 0);

    /// <summary>
    /// Reads the ids and dates from the request itself, while EventSearch takes them as separate
    /// arguments.
    /// </summary>
    public static IQueryable<Event> ApplyFilter(this IQueryable<Event> query, GetEventsQuery r, Guid? userId) =>
        query.Filter(r.EventId, userId, r.StartDate, r.EndDate, r.LgaId, r.TownId, r.StateId, r.CountryId);

    /// <summary>
    /// Uses local time, so an event that has already started still counts until its EndDate has
    /// passed.
    /// </summary>
    public static IQueryable<Event> GetUpcomingEvents(this IQueryable<Event> query) =>
        query.Where(x => x.Status == EventStatus.Upcoming && x.EndDate >= DateTime.Now);

    /// <summary>The request's events, filtered, as DTOs.</summary>
    public static Task<IQueryable<TDto>> EventSearch<TEntity, TDto>(this GetEventsQuery request, Guid? eventId, Guid? userId,
        DateTime? startDate, DateTime? endDate, Guid? lgaId, Guid? townId, Guid? stateId, Guid? countryId, EventType? type)
        where TEntity : Event
    {
        // No query runs here. The caller gets a deferred query that is filtered, sorted by
        // StartDate and projected to TDto, wrapped in a task that has already finished.
        var context = HandlerBase.Services.Value!.GetRequiredService<ILanvolioContext>();
        return Task.FromResult(context.Events.QueryBy(request).CategoryFilter(type)
            .Filter(eventId, userId, startDate, endDate, lgaId, townId, stateId, countryId)
            .OrderBy(x => x.StartDate).ProjectTo<Event, TDto>());
    }

    /// <summary>
    /// Always drops deleted events and keeps those whose span overlaps the date window. With
    /// startDate 10 and endDate 12, an event from 8 to 11 passes and one from 13 to 14 fails.
    /// userId is matched against the venue's CreatedBy. countryId is checked through the state
    /// table, so an event with no StateId never matches it.
    /// </summary>
    private static IQueryable<Event> Filter(this IQueryable<Event> query, Guid? eventId, Guid? userId, DateTime? startDate,
        DateTime? endDate, Guid? lgaId, Guid? townId, Guid? stateId, Guid? countryId)
    {
        var states = HandlerBase.Services.Value!.GetRequiredService<ILanvolioContext>().States;
        return query.Where(x => !x.IsDeleted)
            .WhereIf(x => x.Id == eventId, eventId != null)
            .WhereIf(x => x.EventCentre.CreatedBy == userId, userId != null)
            .WhereIf(x => x.EndDate >= startDate, startDate != null)
            .WhereIf(x => x.StartDate <= endDate, endDate != null)
            .WhereIf(x => x.LgaId == lgaId, lgaId != null)
            .WhereIf(x => x.EventCentre.TownId == townId, townId != null)
            .WhereIf(x => x.StateId == stateId, stateId != null)
            .WhereIf(x => states.Any(s => s.Id == x.StateId && s.CountryId == countryId), countryId != null);
    }
}
