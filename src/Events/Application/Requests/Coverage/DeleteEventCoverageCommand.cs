/*
 * Command carrying only the id of the coverage entry to delete; no handler is defined with it.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Utility.Models;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Coverage;

public class DeleteEventCoverageCommand : ICommand
{
    public Guid Id { get; set; }
}
