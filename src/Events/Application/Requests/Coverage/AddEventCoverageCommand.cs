/*
 * Command carrying the name, description and minimum age for a new coverage entry; its handler stores it.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Models;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Coverage;

public class AddEventCoverageCommand : ICommand
{
    public string Name { get; set; }
    public string Description { get; set; }
    public int MinAge { get; set; }

    public class Handler : CommandHandler<AddEventCoverageCommand>
    {
        public override async Task<IResult> Handle(AddEventCoverageCommand request, CancellationToken cancellationToken)
        {
            var coverage = new EventAdvertCoverageType { Name = request.Name, Description = request.Description, MinAge = request.MinAge };
            Context.EventAdvertCoverageTypes.Add(coverage);
            await Context.SaveChangesAsync(cancellationToken);
            return Success(coverage.Id);
        }
    }
}
