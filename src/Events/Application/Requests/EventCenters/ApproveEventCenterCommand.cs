/*
 * Records a staff decision on a venue: the handler loads the venue through the OwnedBy and
 * Approved filters, adds an EventCentreApproval row stamped with the caller's id and the current
 * time, and saves it. EventCentreApproved is published only after that save writes rows.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using MediatR;

namespace Lanvolio.Events.Application.Requests.EventCenters;

public class ApproveEventCenterCommand : Command
{
    public Guid EventCenterId { get; set; }
    public ApprovalStatus Status { get; set; }
    public string Remark { get; set; }

    public class Handler(ILanvolioContext context, IServiceProvider provider, IPublisher publisher)
        : CommandHandler<ApproveEventCenterCommand>(context, provider)
    {
        public override async Task<IResult?> Handle(ApproveEventCenterCommand request, CancellationToken cancellationToken)
        {
            // The lookup is narrowed by the caller's claims and by the requested status before the
            // id predicate is applied, and the message names the requested id.
            var eventCenter = await context.EventCentres.OwnedBy(Claims).Approved(request.Status)
                .FirstNotFound($"EventCenter with Id: '{request.EventCenterId}' not Found",
                    x => x.Id == request.EventCenterId, cancellationToken);


            var eventCenterApprovalEntity = new EventCentreApproval()
            {
                EventCenter = eventCenter,
                Status = request.Status,
                ApprovedAt = DateTime.Now,
                ApprovedBy = Claims.Id,
                Remark = request.Remark
            };

            context.EventCentreApprovals.Add(eventCenterApprovalEntity);

            var saveResult = await context.SaveChangesAsync(cancellationToken);
            // A positive count of written rows means the approval row was stored; a zero count
            // returns the failure result and sends no notification.
            if (saveResult > 0)
            {
                await publisher.NotifyAsync(new EventCentreApproved(eventCenter,eventCenterApprovalEntity, DateTime.Now, Claims.Id));
                return Success();
            }

            return Failure("Unable to update record");
        }
        
    }
}

/// <summary>
/// Notification carrying the venue, the stored approval row, the time and the approving user's id.
/// </summary>
public record EventCentreApproved(EventCentre EventCentre,
    EventCentreApproval EventCentreApproval, DateTime DateApproved, Guid ApprovedBy) : INotification;
