/*
 * Creates an event from a request in a single unit of work. It validates the requested personas
 * and venue, and builds a venue record from free text when a non-online event has no venue id. It
 * then uploads the optional image and queues reminders, tickets and persona links under a
 * pre-generated event id before committing everything at once. Only after that commit is an
 * EventCreatedEvent published, and the response DTO is re-read through the query service. Any
 * validation failure returns a failed result before anything is committed.
 */
using Lanvolio.Events.Application.Requests.Hangouts.Locations;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Events.Models.Queries;
using Lanvolio.Locations.Models.Entities;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Lanvolio.Events.Application.Requests;

/// <summary>
/// Command form of the create request, adding age bounds derived from the selected personas through
/// EventPersonas.AgeLimits.
/// </summary>
public class CreateEventCommand : CreateEventRequest, ICommand<EventDto>
{
    public CreateEventCommand()
    {
    }

    /// <summary>
    /// Lowest age limit among the selected personas; an empty or null persona list yields 13. For
    /// example, personas with limits 18 and 21 give 18.
    /// </summary>
    public int MinAge => Personas?.Length switch
        {
            0 => 13,
            _ => Personas?.Min(x => EventPersonas.AgeLimits[x]) ?? 13
        };

    /// <summary>
    /// Highest of the same limits, so the two personas above give 21; an empty or null list also
    /// yields 13.
    /// </summary>
    public int MaxAge => Personas?.Length switch
    {
        0 => 13,
        _ => Personas?.Max(x => EventPersonas.AgeLimits[x]) ?? 13
    };
}

public class CreateEventCommandHandler(IUnitOfWork<MainDbContext> dbContext, ILogger<CommandHandler<CreateEventCommand, EventDto>> logger,
    IFileUploader fileUploader, IOptions<AppConfig> config,
    IMediator mediator, IEventQueryService queryService, ICurrentUserProvider currentUser)
    : ICommandHandler<CreateEventCommand, EventDto>
{
    public async Task<IResult<EventDto>> Handle(CreateEventCommand request, CancellationToken cancellationToken)
    {
        // Generated up front so reminders, tickets and persona links can reference the event
        // before the event entity exists.
        var eventId = Guid.NewGuid();

        //Save event center for physical events that don't have an ID supplied (the place they add the venue when creating)
        var personasAccess = new { request }.Access(x => x.request.Personas, x => queryService.GetPersonas(x ?? []));
        var venueAccess= new { request }.Access(x => x.request.VenueId, x => queryService.GetVenue(x ?? Guid.Empty));

        // A null result from the persona lookup rejects the request; a missing persona list is
        // sent to the lookup as an empty array rather than null.
        var personas = await personasAccess.GetAsync();
        if (personas is null) return Result.Failed<EventDto>("Invalid persona specified");

        // Non-online events without a venue id get a new venue record, with the free-text Venue
        // used as both its name and its address.
        if (request.VenueId is null && request.EventType is not Models.Enums.EventType.Online)
        {
            // The country comes from the requested state; a missing or unknown state leaves
            // CountryId as Guid.Empty.
            var eventCenter = new EventCentre
            {
                CreatedBy = currentUser.GetUserId(), DateCreated = DateTime.UtcNow,
                Name = request.Venue, Address = request.Venue, StateId = request.StateId, TownId = request.CityId, LgaId = request.LgaId,
                CountryId = (await dbContext.Repository<State>().GetAsync(request.StateId ?? Guid.Empty))?.CountryId ?? Guid.Empty
            };
            await dbContext.Context.ValidateLocation(eventCenter.CountryId, eventCenter.StateId, eventCenter.LgaId, null);
            await dbContext.Repository<EventCentre>().AddAsync(eventCenter);

            // Copying the new centre's id onto the request lets the event be linked to it further
            // down.
            request.VenueId = eventCenter.Id;
        }
        else if (request.VenueId is not null)
        {
            // An online event that has a venue id still has that venue checked here, although its
            // link is cleared later.
            var venue = await venueAccess.GetAsync();

            if (venue is null) return Result.Failed<EventDto>("Invalid venue specified");
        }

        UploadResult uploadResult = UploadResult.Success();
        if (request.Image is not null)
        {
            // The upload runs before reminders and the event are built; a failed upload stops the
            // request with the uploader's own errors.
            uploadResult = await fileUploader.UploadAsync(request.Image, "events", UploadMode.Image);
            if (!uploadResult.Succeeded) return Result.Failed<EventDto>(uploadResult.Errors);
        }

        //Create event reminder if requested. All the events and/or venue must exist at this point
        if (request.ContactList?.Any() == true)
        {
            //Check if reminder role exists
            var reminderRoleExists = await dbContext.Repository<UserRole>().AnyAsync(x => x.RoleId == Models.Enums.UserRole.EventContactList.Id);
            // Reminders need at least one user already holding the event contact list role;
            // without one, the whole request fails.
            if (!reminderRoleExists) return Result.Failed<EventDto>("Bad request");
            foreach (var r in request.ContactList)
            {
                var user = await dbContext.Repository<User>().FindAsync(r);
                if (user is null) continue;//not returning early here because event reminder is not a core functionality

                // The duplicate check uses the new event id; reminders are only added to the unit
                // of work and are saved by the single commit below.
                var exists = await dbContext.Repository<EventReminder>().AnyAsync(x => x.UserId == r && x.EventId == eventId);
                if (exists is false)
                {
                    var result = EventReminder.Create(eventId, r);
                    if (result.Succeeded)
                        await dbContext.Repository<EventReminder>().AddAsync(result.Data!);
                }
            }
        }

        // With no image result, the URL falls back to the configured BaseUrl followed by
        // /images/default.png.
        var imageUrl = uploadResult.ImageResult is null ? config.Value.BaseUrl + @"/images/default.png" : uploadResult.ImageResult.Url;

        // The ticket count passed in is the number of ticket types, or 0 when none are given.
        var created = Event.Create(eventId, request.Title, request.Description, request.StartDate, request.EndDate, request.Venue, request.StateId, request.CityId,
            request.LgaId, request.FundingType, request.Amount, request.TicketTypes?.Length ?? 0, request.EventType, imageUrl);
        if (!created.Succeeded) return Result.Failed<EventDto>(created.Message);

        var entity = created.Data!;
        // Online events never keep a venue link, even when a venue id was supplied.
        entity.EventCentreId = request.EventType is Models.Enums.EventType.Online ? null : request.VenueId;

        // Each ticket type is mapped to an EventTicket for the new event id and placed in the
        // entity's Tickets collection.
        if (request.TicketTypes is not null)
            entity.Tickets = request.TicketTypes.Select(x => EventTicket.New(eventId, x.Name, x.Description, x.Amount, true).Data!)
                                                                        .ToList();

        // Personas is the non-null list checked earlier; links that EventPersona.New rejects, or
        // that already exist, are skipped.
        foreach (var persona in personas!)
        {
            var eventPersona = EventPersona.New(eventId, persona.Id);
            if (eventPersona.Succeeded is false) continue;
            
            var exists = await dbContext.Repository<EventPersona>().AnyAsync(x => x.PersaonType == persona.Id && x.EventId == eventId);
            if (exists is false)
                await dbContext.Repository<EventPersona>().AddAsync(eventPersona.Data!);
        }

        await dbContext.Repository<Event>().AddAsync(entity!);

        // One commit persists the venue, reminders, persona links and event together.
        await dbContext.CommitAsync(cancellationToken);
        // Publishing after the commit means handlers run against saved data; the original command
        // travels with the notification.
        await mediator.Publish(new EventCreatedEvent(entity.Id, request), cancellationToken);

        // If the query service returns null, an empty EventDto is still returned inside the
        // Created result.
        var dto = await queryService.GetEventDto(entity.Id) ?? new EventDto();
        return Result.Created(dto);
    }
}
