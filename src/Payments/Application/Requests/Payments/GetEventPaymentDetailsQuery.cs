/*
 * Builds the payment details shown before buying tickets to an event. The handler asks the event
 * service for the details of the given event, ticket type and ticket count. It then attaches the
 * corporate payment channels from the channel manager and returns the combined object as a success
 * result.
 */
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Logging;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Models.Payments.DTO;
using MediatR;
using Lanvolio.Events.Services;

namespace Lanvolio.Payments.Application.Requests.Payments;
public partial class GetEventPaymentDetailsQuery : IQuery<EventPaymentDetailDto>
{
    public Guid EventId { get; set; }
    public int TicketCount { get; set; }
    public Guid TicketTypeId { get; set; }

    public partial class Handler : IQueryHandler<GetEventPaymentDetailsQuery, EventPaymentDetailDto>
    {
        public async Task<IResult<EventPaymentDetailDto>> Handle(GetEventPaymentDetailsQuery request, CancellationToken cancellationToken)
        {
            var eventPaymentDetail = await _eventService.GetEventPaymentDetailsAsync(request.EventId, request.TicketTypeId, request.TicketCount);

            var availablePaymentChannels = await _paymentChannelManager.GetCorporatePaymentChannelAsync();

            // This assignment replaces whatever AvailablePaymentChannels the event service put on
            // the object.
            eventPaymentDetail.AvailablePaymentChannels = availablePaymentChannels;

            return Result.Success(eventPaymentDetail);
        }
    }
}
