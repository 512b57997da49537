/*
 * Confirms a boost purchase after payment. The handler finds the purchase by reference number,
 * loads the payment with the same reference, and asks the provider registered as "paystack"
 * whether that reference and amount are valid. Only then is the purchase marked Success and saved,
 * after which the payment service sets the payment's status for that reference to Success.
 */
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Payments.Application.Services;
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

public class ConfirmEventCenterBoostPurchaseCommand : ICommand
{
    public string ReferenceNo { get; set; } = string.Empty;
}

public class ConfirmEventCenterBoostPurchaseCommandHandler(IRepository repository, IPaymentService _paymentService, IPaymentProviderFactory providers) : ICommandHandler<ConfirmEventCenterBoostPurchaseCommand>
{
    public async Task<IResult> Handle(ConfirmEventCenterBoostPurchaseCommand request, CancellationToken cancellationToken)
    {
        var eventCentreBoostPurchase = await repository.GetAsync<EventCentreBoostPurchase>(x => x.ReferenceNo == request.ReferenceNo);
        if(eventCentreBoostPurchase == null)
            throw new EntryNotFoundException($"Event Centre's Boost Purchase with reference number {request.ReferenceNo} does not exist");

        var payment = await repository.GetAsync<Payment>(x => x.Reference == request.ReferenceNo);
        // A failed check throws EntryErrorException before any status changes, so the purchase
        // keeps its earlier status.
        if (!await providers.GetProvider("paystack").IsPaymentValid(payment.Reference, payment.Amount))
            throw new EntryErrorException("Payment has not been confirmed");

        eventCentreBoostPurchase.Status = PaymentStatus.Success;

        repository.UpdateModel(eventCentreBoostPurchase);

        // The purchase is committed before the payment status is updated, so if
        // UpdatePaymentStatusForPaymentReference fails, the purchase remains Success.
        await repository.SaveChangesAsync();

        await _paymentService.UpdatePaymentStatusForPaymentReference(request.ReferenceNo, PaymentStatus.Success);
        return await SuccessResult.Create("Event Centre Boost purchase successful");
    }
}
