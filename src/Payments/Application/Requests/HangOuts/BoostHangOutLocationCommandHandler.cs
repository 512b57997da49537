/*
 * Starts a paid boost for an event centre. After checking that the centre exists, the handler
 * records a pending boost purchase with a generated reference number, builds payment data that
 * reuses that reference, looks up the chosen payment channel and asks the payment service to
 * initialise the payment. The purchase is saved only after initialisation returns, and the payment
 * service's result goes back to the caller unchanged.
 */
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Payments.Application.Services.PaymentChannelService;
using Lanvolio.Payments.Models.DTOs;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Payments.Models.Utils;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Payments.Application.Requests.HangOuts;

public class BoostHangOutLocationCommandHandler(
    IRepository repository,
    ISessionService sessionService,
    IPaymentChannelService paymentChannelService,
    IPaymentService paymentService) : ICommandHandler<BoostEventCenterCommand>
{
    public async Task<IResult> Handle(BoostEventCenterCommand request, CancellationToken cancellationToken)
    {
        var eventCenterExists = await repository.ExistsAsync<EventCentre>(x => x.Id == request.EventCentreId);

        if(!eventCenterExists)
            throw new EntryErrorException($"Event Centre with Id {request.EventCentreId} does not exist");

        // The creator and organisation come from the current session, not from the request.
        var eventCentreBoostPurchase = new EventCentreBoostPurchase
        {
            EventCentreId = request.EventCentreId,
            CreatedBy = sessionService.Session.UserId,
            PaymentChannelId = request.PaymentChannelId,
            OrganisationId = sessionService.Session.OrganisationId,
            ReferenceNo = ReferenceUtils.GenerateReferenceNo(),
            Status = PaymentStatus.Pending
        };

        await repository.AddAsync(eventCentreBoostPurchase);

        // Reusing the purchase's reference number lets the confirmation handler look up the
        // purchase by the same reference.
        var payment = new PaymentData
        {
            Amount = request.Amount,
            Note = "Lanvolio Event Centre Boost Purchase",
            PaymentReference = eventCentreBoostPurchase.ReferenceNo,
            SuccessPageDescription = "Event Centre Boosted Successfully.",
            SuccessPageTitle = "Success!",
            PaymentType = PaymentType.EventCentreBoostPurchase,
            UserId = sessionService.Session.UserId
        };

        var paymentChannel = await paymentChannelService.GetPaymentChannelById(request.PaymentChannelId);

        var res = await paymentService.InitializePaymentAsync(paymentChannel, payment);

        // SaveChangesAsync comes after InitializePaymentAsync, so if initialisation throws, this
        // method never saves the added purchase.
        await repository.SaveChangesAsync();
        return res;
    }
}
