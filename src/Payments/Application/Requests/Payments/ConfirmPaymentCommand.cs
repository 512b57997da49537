/*
 * Confirms a payment by its reference number. The handler loads the payment through the unit of
 * work and answers not-found when nothing matches. Otherwise it passes the payment to SendShipment
 * and then saves.
 */
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Microsoft.Extensions.Logging;
using Lanvolio.Models.Extensions;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Application.Services.PaymentChannelService;

namespace Lanvolio.Payments.Application.Requests.Payments;
public class ConfirmPaymentCommand : ICommand
{
    public string ReferenceNo { get; set; }
}

public partial class ConfirmPaymentCommandHandler : ICommandHandler<ConfirmPaymentCommand>
{
    public async Task<IResult> Handle(ConfirmPaymentCommand request, CancellationToken cancellationToken)
    {            
        var payment = await _uow.Payment.GetByReference(request.ReferenceNo);

        if (payment is null)
        {
            return Result.NotFound("Invalid reference number");
        }    

        // The save comes after SendShipment, so anything it stages on the unit of work is written
        // in the same save.
        await SendShipment(payment);
        // The success value is true only when the save reports more than zero affected rows. A
        // save that writes nothing still returns a success result, carrying false.
        return Result.Success(await _uow.SaveChangesAsync() > 0);
    }
}
