/*
 * Registers the event centre services (the centre type repository and the centre mappings) and the
 * events services (repositories, queries, state rules, file uploads and the event mappings).
 */
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Events.Models.Queries;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Stubs;
using Lanvolio.Utility;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Events.Extensions;

public static class EventCentresServiceCollectionExtensions
{
    /// <summary>
    /// The centre type repository is scoped, so it shares the request's database context.
    /// </summary>
    public static IServiceCollection AddEventCentres(this IServiceCollection services) => services
        .AddScoped<IEventCenterRepository, EventCenterRepository>()
        .AddAutoMapper(cfg =>
        {
            cfg.CreateMap<EventCentre, EventCenterDto>();
            // EventCenterTypeDto has no setters, so IconUrl is filled through its constructor. It
            // gets the GetUrl of the first Icon image, or null when there is none.
            cfg.CreateMap<EventCentreType, EventCenterTypeDto>().ForCtorParam(nameof(EventCenterTypeDto.IconUrl), o =>
                o.MapFrom(s => s.Images.Where(i => i.Type == ImageType.Icon).Select(i => i.GetUrl).FirstOrDefault()));
        });

    /// <summary>
    /// The repositories, query service, file uploader and state rules are each scoped to one
    /// request.
    /// </summary>
    public static IServiceCollection AddEvents(this IServiceCollection services) => services
        .AddScoped<IEventRepository, EventRepository>()
        .AddScoped<IParticipantRepository, ParticipantRepository>()
        .AddScoped<IEventQueryService, EventQueryService>()
        .AddScoped<IFileUploader, LocalFileUploader>()
        .AddScoped<IState, EventState>()
        .AddAutoMapper(cfg =>
        {
            // DateStart and DateEnd take differently named source fields, and DateCreatedString is
            // left unset. UserId is the venue owner's id as text, because Event stores no creator
            // of its own. The remaining members are matched by name, so EventCentreName comes from
            // EventCentre.Name.
            cfg.CreateMap<Event, EventDto>().ForMember(d => d.DateStart, o => o.MapFrom(s => s.StartDate))
                .ForMember(d => d.DateEnd, o => o.MapFrom(s => s.EndDate)).ForMember(d => d.DateCreatedString, o => o.Ignore())
                .ForMember(d => d.UserId, o => o.MapFrom(s => s.EventCentre.CreatedBy.ToString()));
            cfg.CreateMap<Event, EventInsightDto>();
            cfg.CreateMap<RatingOption, RatingOptionDto>();
            cfg.CreateMap<EventReactionSummary, EventReactionSummaryDto>();
        });
}
