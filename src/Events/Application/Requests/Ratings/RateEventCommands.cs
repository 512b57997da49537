/*
 * Records a rating for an event or for an event centre, and both handlers follow the same order.
 * Each checks that the target exists, updates the target's aggregate rating metric through
 * UpdateMetricValue, stages an individual rating row, commits, and then re-ranks. On success, each
 * returns the target id with a success message.
 */
using FluentValidation;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Ratings;

public class RateEventCommand : ICommand
{
    public Guid EventId { get; set; }
    public int Rating { get; set; }
}

public class RateEventCommandHandler : HandlerBase, ICommandHandler<RateEventCommand>
{
    public async Task<IResult> Handle(RateEventCommand request, CancellationToken cancellationToken)
    {
        var @event = await UnitOfWork.EventRepository.SingleOrDefaultAsync(a => a.Id == request.EventId);
        if (@event == null)
            return Error<Guid>("invalid-event", UNKNOWN, "Invalid Event Id");

        // The aggregate metric is updated before the rating row is added. If the update fails, its
        // error text is returned and no rating row is staged.
        var (success, error) =
            await UpdateMetricValue(MetricType.Event, request.EventId, MetricName.Rating, request.Rating,
                cancellationToken: cancellationToken);
        if (!success)
            return Error<Guid>("error_encountered", UNKNOWN, error);

        // MetricName is stored as the enum member's name text, here "Rating".
        _ = await UnitOfWork.EventMetricsRepository.AddAsync(new EventRating()
        {
            EventId = request.EventId,
            MetricName = MetricName.Rating.ToString(),
            MetricValue = request.Rating
        }, true);

        var response = await UnitOfWork.CommitAsync(cancellationToken);
        // A failed commit returns here, so ranking runs only after the rating has been saved.
        if (!response.IsSuccessful)
            return Error<Guid>("error_encountered", response.ErrorType, response.Status);

        //Rank Metric
        await RankEventTable(UnitOfWork, @event);

        return Success(request.EventId, StaticTranslation.MetricUpdatedSuccessful);
    }
}

/// <summary>
/// Carries the centre id and the rating value to record against it.
/// </summary>
public class RateEventCenterCommand : ICommand
{
    public Guid EventCenterId { get; set; }
    public int Rating { get; set; }
}

public class RateEventCenterCommandHandler : HandlerBase, ICommandHandler<RateEventCenterCommand>
{
    public async Task<IResult> Handle(RateEventCenterCommand request, CancellationToken cancellationToken)
    {
        var eventCentre = await UnitOfWork.EventCentreRepository.SingleOrDefaultAsync(a => a.Id == request.EventCenterId);
        if (eventCentre == null)
            return Error<Guid>("invalid-event-centre", UNKNOWN, "Invalid Event Centre Id");

        // Same flow as the event handler, but with the EventCentre metric type, the centre's
        // metrics repository and RankTable for ranking.
        var (success, error) =
            await UpdateMetricValue(MetricType.EventCentre, request.EventCenterId, MetricName.Rating, request.Rating,
                cancellationToken: cancellationToken);
        if (!success)
            return Error<Guid>("error_encountered", UNKNOWN, error);

        _ = await UnitOfWork.EventCentreMetricsRepository.AddAsync(new EventCentreRating
        {
            EventCentreId = request.EventCenterId,
            MetricName = MetricName.Rating.ToString(),
            MetricValue = request.Rating
        }, true);

        var response = await UnitOfWork.CommitAsync(cancellationToken);
        if (!response.IsSuccessful)
            return Error<Guid>("error_encountered", response.ErrorType, response.Status);

        //Rank Metric
        await RankTable(UnitOfWork, eventCentre);

        return Success(request.EventCenterId, StaticTranslation.MetricUpdatedSuccessful);
    }
}
