/*
 * Cancels one of the current user's pending payments: the handler loads it by id and owner, checks
 * its status, marks it cancelled with a time and a note, and saves.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using Microsoft.Extensions.Configuration;

namespace Lanvolio.Payments.Application.Requests.HangOuts;

public class CancelPaymentCommandHandler(IRepository repository, ICurrentUserProvider currentUser) : ICommandHandler<CancelPaymentCommand>
{
    public async Task<IResult> Handle(CancelPaymentCommand request, CancellationToken cancellationToken)
    {
        var payment = await repository.GetAsync<Payment>(x => x.Id == request.PaymentId && x.UserId == currentUser.GetUserId());

        if (payment == null)
            throw new EntryNotFoundException("Payment not found");

        // Only Pending may be cancelled; any other status, including an already cancelled payment,
        // throws EntryErrorException and nothing changes.
        if (payment.Status != PaymentStatus.Pending)
            throw new EntryErrorException("Only a pending payment can be cancelled");

        payment.Status = PaymentStatus.Cancelled;
        // DateTime.Now records local server time, not UTC.
        payment.CanceledAt = DateTime.Now;
        payment.CancelNotes = "Payment cancelled by user";

        repository.UpdateModel(payment);
        await repository.SaveChangesAsync();

        return await SuccessResult.Create("Payment cancelled");
    }
}
