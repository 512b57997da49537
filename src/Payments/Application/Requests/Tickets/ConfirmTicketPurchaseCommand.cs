/*
 * Confirms a ticket purchase by the reference number that BuyEventTicketCommand returned. The
 * handler loads the purchase and answers not-found when none matches. Otherwise it passes the
 * purchase to SendShipment and then saves.
 */
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Microsoft.Extensions.Logging;
using Lanvolio.Models.Extensions;
using Lanvolio.Models.Payments.DTO;
using Lanvolio.Payments.Application.Services.PaymentChannelService;

namespace Lanvolio.Payments.Application.Requests.Tickets;
public class ConfirmTicketPurchaseCommand : ICommand
{
    public string ReferenceNo { get; set; }
}

public partial class ConfirmTicketPurchaseCommandHandler : ICommandHandler<ConfirmTicketPurchaseCommand>
{
    public async Task<IResult> Handle(ConfirmTicketPurchaseCommand request, CancellationToken cancellationToken)
    {            
        var ticket = await _uow.TicketPurchase.GetByReference(request.ReferenceNo);

        if (ticket is null)
        {
            return Result.NotFound("Invalid reference number");
        }    

        await SendShipment(ticket);
        // The result carries true only if the save wrote at least one row. False still comes back
        // as a success result.
        return Result.Success(await _uow.SaveChangesAsync() > 0);
    }
}
