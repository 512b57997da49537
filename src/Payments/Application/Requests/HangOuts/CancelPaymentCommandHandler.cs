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
using Microsoft.Extensions.Configuration;

namespace Lanvolio.Payments.Application.Requests.HangOuts;

public class CancelPaymentCommandHandler(IRepository repository) : ICommandHandler<CancelPaymentCommand>
{
    public async Task<IResult> Handle(CancelPaymentCommand request, CancellationToken cancellationToken)
    {
        var payment = await repository.GetAsync<Payment>(x => x.Id == request.PaymentId);

        if (payment == null)
            throw new EntryNotFoundException("Payment not found");

        payment.Status = PaymentStatus.Cancelled;
        payment.CanceledAt = DateTime.Now;
        payment.CancelNotes = "Payment cancelled by user";

        repository.UpdateModel(payment);
        await repository.SaveChangesAsync();

        return await SuccessResult.Create("Payment cancelled");
    }
}
