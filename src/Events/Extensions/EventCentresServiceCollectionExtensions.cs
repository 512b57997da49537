/*
 * Registers the event centre services: the centre type repository and the centre mappings.
 */
using Lanvolio.Events.Contracts.Database;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Events.Extensions;

public static class EventCentresServiceCollectionExtensions
{
    public static IServiceCollection AddEventCentres(this IServiceCollection services) => services
        .AddScoped<IEventCenterRepository, EventCenterRepository>()
        .AddAutoMapper(cfg =>
        {
            cfg.CreateMap<EventCentre, EventCenterDto>();
            cfg.CreateMap<EventCentreType, EventCenterTypeDto>().ForCtorParam(nameof(EventCenterTypeDto.IconUrl), o =>
                o.MapFrom(s => s.Images.Where(i => i.Type == ImageType.Icon).Select(i => i.GetUrl).FirstOrDefault()));
        });
}
