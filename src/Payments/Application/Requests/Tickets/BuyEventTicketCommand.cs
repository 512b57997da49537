/*
 * Records a ticket purchase for the current user. The handler first gets the service charge and
 * the name of the chosen payment channel, and stops with an error if the charge is not positive or
 * the name is empty. It then prices the tickets through the event service, loads the current user
 * and adds a TicketPurchase. After saving, it returns the purchase's reference number, which
 * ConfirmTicketPurchaseCommand later uses to find it.
 */
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Microsoft.Extensions.Logging;
using Lanvolio.Models.Extensions;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Application.Services.PaymentChannelService;
using Lanvolio.Models.Payments.DTO;

namespace Lanvolio.Payments.Application.Requests.Tickets;
public class BuyEventTicketCommand : ICommand<TicketPurchaseInfo>
{
    public Guid EventId { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNo { get; set; }
    public Guid TicketTypeId { get; set; }
    public int TicketCount { get; set; }
    /// <summary>
    /// This one id selects both the service charge and the channel name.
    /// </summary>
    public string PaymentChannelId { get; set; }
    public bool Attending { get; set; }
}

public partial class BuyEventTicketCommandHandler : ICommandHandler<BuyEventTicketCommand, TicketPurchaseInfo>
{
    public async Task<IResult<TicketPurchaseInfo>> Handle(BuyEventTicketCommand request, CancellationToken cancellationToken)        
    {
        var paymentCharge = await _paymentProcessor.GetPaymentChargesAsync(request.PaymentChannelId);
        // Any charge of zero or below is treated as a failed lookup, so a channel with no charge
        // is rejected too.
        if(paymentCharge <= 0) 
        {
            return Result.Error<TicketPurchaseInfo>("An errro occured while calculating service charge. Please try again later.");
        }

        
        var channelName = await _paymentProcessor.GetChannelNameAsync(request.PaymentChannelId);
        if(String.IsNullOrEmpty(channelName)) 
        {
            return Result.Error<TicketPurchaseInfo>("An error occured while fetching payment channel. Please try again later");
        }
        
        var ticketPrice = await _eventService.GetEventPaymentDetailsAsync(request.EventId, request.TicketTypeId, request.TicketCount);

        var user = await _uow.UserRepository.GetUserByIdAsync(_currentUser.Id);
        
        // The total is the ticket amount plus the channel charge: a ticket total of 100 with a
        // charge of 2.5 gives 102.5.
        var newTicket = new TicketPurchase
        {
            User = user,
            EventId = request.EventId,
            Customer = $"{user.FirstName} {user.LastName}",
            TicketTypeId = request.TicketTypeId,
            TicketCount = request.TicketCount,
            TotalChargeAmount = ticketPrice.TotalAmount + paymentCharge
        };

        await _uow.TicketPurchase.AddAsync(newTicket);
        await _uow.SaveChangesAsync();

        // ReferenceNo is read only after the save, and it is the only value handed back to the
        // caller.
        var purchaseInfo = new TicketPurchaseInfo
        {
            ReferenceNo = newTicket.ReferenceNo
        };

        return Result.Success(purchaseInfo);
    }
}
