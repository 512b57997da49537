/*
 * Request data for paying to boost an event centre, handled by BoostHangOutLocationCommandHandler.
 */
using System;
using Lanvolio.Payments.Application.Services.PaymentChannelService;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Models.Utils;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Configuration;

namespace Lanvolio.Payments.Application.Requests.HangOuts;

public class BoostEventCenterCommand : ICommand
{
    public Guid EventCentreId { get; set; }
    public int PaymentChannelId { get; set; }
    /// <summary>
    /// The handler passes this amount straight into the payment data; it is not stored on the
    /// purchase.
    /// </summary>
    public decimal Amount { get; set; }
}
