/*
 * Creates a venue from a command. The location is validated, the requested categories are loaded
 * and linked through new mapping rows, and the venue is saved with its mappings in one call. Only
 * after a save that writes rows does it publish an EventCentreCreatedEvent through MediatR and
 * return the venue mapped to a DTO.
 */
using Ardalis.GuardClauses;
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Locations;
/// <summary>
/// Input for creating a venue. EventCenterTypes holds the IDs of the categories to link.
/// </summary>
public class CreateEventCenterCommand : ICommand<EventCenterDto>
{
    public string Name { get; set; } = default!;
    public string? Description { get; set; }
    public string Address { get; set; }
    public Guid? StateId { get; set; }
    public Guid CountryId { get; set; }
    public Guid? LgaId { get; set; }
    public Guid? TownId { get; set; }
    public Guid[] EventCenterTypes { get; set; }
}

public partial class CreateEventCenterCommandHandler : ICommandHandler<CreateEventCenterCommand, EventCenterDto>
{
    public async Task<IResult<EventCenterDto>> Handle(CreateEventCenterCommand request, CancellationToken cancellationToken)
    {
        Guard.Against.Null(request, nameof(request));

        // Runs before the entity is built or any category query, so if this call throws, nothing
        // is added or saved.
        await ValidateLocation(request);

        var eventCenter = new EventCentre
        {
            CreatedBy = UserId,
            DateCreated = DateTime.UtcNow,
            Name = request.Name,
            Description = request.Description,
            Address = request.Address,
            StateId = request.StateId,
            CountryId = request.CountryId,
            LgaId = request.LgaId,
            TownId = request.TownId,
        };

        // Only IDs that match an existing category are loaded, and unknown IDs are dropped without
        // an error. For example, [A, B, unknown] links two categories.
        var type = await dbContext.EventCentreTypes
            .Where(x => request.EventCenterTypes.Contains(x.Id))
            .ToListAsync();
        Guard.Against.NoContent(type);

        type?.ForEach(x =>
        {
            // Each mapping points at the category entity rather than its ID. The categories were
            // loaded with tracking, so they stay Unchanged and are not inserted again, and EF Core
            // fills in the foreign keys when the venue is inserted.
            eventCenter.EventCentreTypeMappings?.Add(new()
            {
                EventCentreType = x,
            });
        });

        await dbContext.EventCentres.AddAsync(eventCenter, cancellationToken);
        var response = await dbContext.SaveChangesAsync(cancellationToken);

        // When no rows are written, a failure is returned and no event is published.
        if (response <= 0)
        {
            return GlobalResult.Failure<EventCenterDto>(ErrorMessages.SaveChangesFailedError);
        }

        var entityCreatedDomainEvent = new EventCentreCreatedEvent(
            EventCentre: eventCenter,
            Command: request,
            DateCreated: DateTime.UtcNow,
            CreatedBy: UserId);
        // The venue is already saved at this point. MediatR awaits the notification handlers, so
        // an exception thrown by one reaches the caller even though the venue exists.
        await mediator.Publish(entityCreatedDomainEvent, cancellationToken);

        var result = mapper.Map<EventCenterDto>(eventCenter);
        return GlobalResult.Success(result);
    }
}

/// <summary>
/// Notification raised after a venue is saved. It carries the saved entity, the command that
/// created it, a UTC timestamp and the creating user's ID.
/// </summary>
public record EventCentreCreatedEvent(EventCentre EventCentre, CreateEventCenterCommand Command, DateTime DateCreated, Guid CreatedBy) : INotification;
