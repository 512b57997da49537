/*
 * Handles three event write requests: inviting contacts, adding a reminder and editing an event.
 * Each handler loads the event by id through the unit of work and returns an error result when no
 * event matches. It then stages new or changed entities and saves them with a single CommitAsync
 * call. The invite handler creates a one-seat ticket per contact and an invite that points at it,
 * then queues a message listing the new invite ids. The update handler may upload a banner, finds
 * or creates an address, copies the request onto the event and adjusts the ticket counts before
 * committing.
 */
using FluentValidation;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Events.Models.Enums;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Users.Services;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using MediatR;

namespace Lanvolio.Events.Application.Requests;

public class SendEventInviteCommand : Command
{
    public Guid EventId { get; set; }
    public List<ContactInfo> Contacts { get; set; }

    public class ContactInfo
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? PhoneNo { get; set; }
        public string Email { get; set; }
        public string? ContactId { get; set; }
    }

    public class Validator : AbstractValidator<SendEventInviteCommand>
    {
        /// <summary>
        /// Each contact's Email must be in email address format; the other contact fields have no
        /// rules here.
        /// </summary>
        public Validator() => RuleForEach(x => x.Contacts).ChildRules(c => c.RuleFor(x => x.Email).EmailAddress());
    }

    public class Handler(
        IUnitOfWork unitOfWork,
        IValidator<SendEventInviteCommand> validator,
        ISenderService senderService,
        IEmailService emailService)
        : CommandHandler<SendEventInviteCommand>(unitOfWork, validator)
    {
        public override async Task<IResult> Handle(SendEventInviteCommand request, CancellationToken cancellationToken)
        {
            var @event = await UnitOfWork.EventRepository.SingleOrDefaultAsync(x => x.Id == request.EventId);
            // An unknown event id returns here, before any ticket or invite is staged.
            if (@event == null)
                return Error("invalid", UNKNOWN, "Invalid event Id");

            var invites = new List<TicketInvite>();
            foreach (var contact in request.Contacts)
            {
                 // The ticket is added inside the initializer and awaited first, because the
                 // invite's TicketId comes from the entity that AddAsync returns. Each contact
                 // therefore gets its own one-seat ticket with the event's price, discount price
                 // and currency, and an empty referral code.
                 var invite = await UnitOfWork.InviteeRepository.AddAsync(new()
                {
                    Email = contact.Email,
                    FirstName = contact.FirstName,
                    LastName = contact.LastName,
                    EventId = @event.Id,
                    IsVerified = false,
                    TicketId = (await UnitOfWork.TicketRepository.AddAsync(new()
                    {
                        EventId = @event.Id,
                        Price = @event.TicketPrice,
                        DiscountPrice = @event.TicketDiscountPrice,
                        MaxAttendees = 1,
                        RemainingAttendees = 1,
                        Currency = @event.Currency,
                        TicketReferralCode = ""
                    }, true)).Id
                });
                 
                 // Kept so that the message below can list the id of every invite created for this
                 // request.
                 invites.Add(invite);
            }

            // One commit covers all the tickets and invites staged in the loop.
            await UnitOfWork.CommitAsync(cancellationToken);
            // The message carries only the event id and the invite ids. For two contacts it holds
            // two ids, one per invite.
            await AddMessage(new SendEventInviteMessage
            {
                EventId = @event.Id,
                TicketInviteIds = invites.Select(x=>x.Id).ToList()
            });

            return Success(UNKNOWN, "Invites sent successfully");
        }
    }
}

/// <summary>
/// Asks for a reminder on an event. Interval is copied onto the reminder as given, and no range is
/// checked here.
/// </summary>
public class SetEventReminderCommand : ICommand<Guid>
{
    public Guid EventId { get; set; }
    public int Interval { get; set; }
    
    /// <summary>
    /// Both window times are get-only with fixed values, so every reminder spans the whole day from
    /// 00:00:00 to 23:59:59 and callers cannot change it.
    /// </summary>
    public TimeSpan StartTime { get; } = new (0,0,0);
    public TimeSpan StopTime { get; } = new (23,59,59);
}

public class SetEventReminderCommandHandler : HandlerBase, ICommandHandler<SetEventReminderCommand, Guid>
{
    public async Task<IResult<Guid>> Handle(SetEventReminderCommand request, CancellationToken cancellationToken)
    {
        var @event = await UnitOfWork.EventRepository.SingleOrDefaultAsync(x => x.Id == request.EventId);
        if (@event == null)
            return Error<Guid>("invalid-event", UNKNOWN, "Invalid event Id");
        
        var reminder = new EventReminder()
        {
            EventId = @event.Id,
            Interval = request.Interval,
            StopTime = request.StopTime,
            StartTime = request.StartTime
        };
        
        await UnitOfWork.EventReminderRepository.AddAsync(reminder);
        // The commit result decides the reply. Success returns the new reminder's Id; failure
        // returns the commit's error type with its status text, or a default message when the
        // status is null.
        var response = await UnitOfWork.CommitAsync(cancellationToken);
        
        return response.IsSuccessful switch
        {
            true => Success(reminder.Id, "Reminder set successfully"),
            false => Error<Guid>("an-error-occurred", response.ErrorType,
                response.Status ?? StaticTranslation.AnUnknownErrorOccured)
        };
        
    }
}

/// <summary>
/// Extends the create request with the target event id plus location and ticket settings. Title,
/// Description, VenueId, Venue, Image, EventType and the dates come from the base type.
/// </summary>
public class UpdateEventCommand : CreateEventRequest, ICommand<EventDto>
{
    public Guid EventId { get; set; }
    public Guid? GroupClassId { get; set; }
    public Guid? AddressId { get; set; }
    public string? Street { get; set; }
    public string? Town { get; set; }
    public string? Lga { get; set; }
    public string? State { get; set; }
    public double? CenterLat { get; set; }
    public double? CenterLong { get; set; }
    public string? OtherInfo { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
    public int MinAge { get; set; }
    public int? MaxAttendees { get; set; }
    public bool IsToBeRepeated { get; set; }
    public string? PrivacySetting { get; set; }
    public string? Password { get; set; }
    public string? Currency { get; set; }
    public decimal TicketPrice { get; set; }
    public decimal? TicketDiscountPrice { get; set; }
    public int? TotalTickets { get; set; }
}

public class UpdateEventCommandHandler(IFileUploader fileUploader) : HandlerBase, ICommandHandler<UpdateEventCommand, EventDto>
{
    public async Task<IResult<EventDto>> Handle(UpdateEventCommand request, CancellationToken cancellationToken)
    {
        var @event = await UnitOfWork.EventRepository.SingleOrDefaultAsync(x => x.Id == request.EventId);
            if (@event == null)
                return Error<EventDto>("invalid-event", UNKNOWN, "invalid event id");
            
            //Process the banner image
            UploadResult? uploadResult = null;

            // With no image the current banner is kept. A failed upload returns before anything is
            // committed.
            if (request.Image != null)
            {
                uploadResult = await fileUploader.UploadAsync(request.Image, "events", UploadMode.Image);

                if (!uploadResult.Succeeded)
                    return Error<EventDto>(uploadResult.Errors, UNKNOWN, "The image could not be uploaded");
                else
                    @event.BannerImageUri = uploadResult.ImageResult.Url;
            }

            // The venue lookup may return null. It is used only as the last source of coordinates
            // below.
            var eventCenter = await UnitOfWork
                .EventCentreRepository
                .SingleOrDefaultAsync(a => a.Id == request.VenueId);
            
            
            // With an AddressId, the existing address is looked up and may come back null. Without
            // one, a new address is built from the request's address fields and staged, so each
            // such update adds another address row.
            var contactAddress = (request.AddressId is not null) switch
            {
                true => await UnitOfWork.AddressRepository.SingleOrDefaultAsync(x => x.Id == request.AddressId),

                false => await UnitOfWork.AddressRepository.AddAsync(new Address
                {
                    Street = request.Street,
                    Town = request.Town,
                    Lga = request.Lga,
                    State = request.State,
                    CenterLat = request.CenterLat,
                    CenterLong = request.CenterLong,
                    OtherInfo = request.OtherInfo,
                }, true),
            };

            if (contactAddress is null)
                return Error<EventDto>("invalid-address", UNKNOWN, "invalid address id");

            @event.GroupClassId = request.GroupClassId;
            @event.EventCentreId = request.VenueId;
            @event.AddressId = contactAddress.Id;
            @event.Name = request.Title;
            @event.Description = request.Description;
            // Coordinates fall back in order: the request value, then the address centre, then the
            // venue centre, then 0. For example, with no request latitude, an address CenterLat of
            // null and a venue CenterLat of 6.5, Latitude becomes 6.5.
            @event.Latitude = request.Latitude ?? contactAddress?.CenterLat ?? eventCenter?.CenterLat ?? 0;
            @event.Longitude = request.Longitude ?? contactAddress?.CenterLong ?? eventCenter?.CenterLong ?? 0;
            @event.Type = request.EventType;
            // A cancelled event stays cancelled, and any other status is set to Upcoming when the
            // event is edited.
            @event.Status = @event.Status == EventStatus.Cancelled ? EventStatus.Cancelled : EventStatus.Upcoming;
            @event.StartDate = request.StartDate;
            @event.EndDate = request.EndDate;
            @event.Venue = request.Venue;
            @event.MinAge = request.MinAge;
            @event.MaxAttendees = request.MaxAttendees;
            @event.IsToBeRepeated = request.IsToBeRepeated;
            @event.PrivacySetting = request.PrivacySetting;
            @event.Password = request.Password;
            @event.Currency = request.Currency;
            @event.TicketPrice = request.TicketPrice;
            @event.TicketDiscountPrice = request.TicketDiscountPrice;

            // The old total is saved before it is overwritten, so the remaining count can move by
            // the change in total.
            var previousTotalTickets = @event.TotalTickets;
            // The total falls back in order: the request total, the request's MaxAttendees, the
            // stored total, then the event's MaxAttendees, which has already been set from the
            // request above.
            @event.TotalTickets = request.TotalTickets
                                  ?? (request.MaxAttendees
                                      ?? @event.TotalTickets
                                      ?? @event.MaxAttendees);
            
            // The remaining count changes only when a total is sent. With a previous total of 100,
            // 40 remaining and a new total of 150, remaining becomes 40 + (150 - 100) = 90. A
            // missing previous total or remaining count counts as 0.
            @event.RemainingTicketCount = request.TotalTickets is null
                ? @event.RemainingTicketCount
                : (@event.RemainingTicketCount ?? 0) + (request.TotalTickets - (previousTotalTickets ?? 0));

            // Nothing from this update is saved until this commit. On failure, the error messages,
            // error type and status are returned instead of the event DTO.
            var dbResult = await UnitOfWork.CommitAsync(cancellationToken);
            return dbResult.IsSuccessful switch
            {
                true => Success(@event.ToDto(), StaticTranslation.EntityModifiedSuccessful),
                false => Error<EventDto>(dbResult.ErrorMessages, dbResult.ErrorType,
                    dbResult.Status ?? StaticTranslation.AnUnknownErrorOccured)
            };
    }
}

/// <summary>
/// Notification record holding who updated the event, when, the command used and the event entity.
/// </summary>
public record EventUpdatedEvent(UserIdentity User, DateTime DateUpdated, UpdateEventCommand Command, Event @event)
    : INotification;
