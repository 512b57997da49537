/*
 * Identifies a payment that the current user wants cancelled; CancelPaymentCommandHandler
 * processes it.
 */
using Lanvolio.Locations.Repository.Repository;
using Lanvolio.Payments.Application.Services.PaymentChannelService;
using Lanvolio.Payments.Models.DTOs;
using Lanvolio.Payments.Models.Entities;
using Lanvolio.Payments.Models.Enums;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace Lanvolio.Payments.Application.Requests.HangOuts;

public class CancelPaymentCommand : ICommand
{
    /// <summary>
    /// Matched together with the current user's id, so a payment owned by someone else is reported
    /// as not found.
    /// </summary>
    public Guid PaymentId { get; set; }
}
