/*
 * Command carrying the name, description and minimum age for a new coverage entry; no handler is
 * defined with it.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Utility.Models;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Coverage;

public class AddEventCoverageCommand : ICommand
{
    public string Name { get; set; }
    public string Description { get; set; }
    public int MinAge { get; set; }
}
