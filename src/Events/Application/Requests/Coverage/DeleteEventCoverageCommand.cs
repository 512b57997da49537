/*
 * Command carrying only the id of the coverage entry to delete; its handler removes it.
 */
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Models;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Coverage;

public class DeleteEventCoverageCommand : ICommand
{
    public Guid Id { get; set; }

    public class Handler : CommandHandler<DeleteEventCoverageCommand>
    {
        public override async Task<IResult> Handle(DeleteEventCoverageCommand request, CancellationToken cancellationToken)
        {
            var coverage = await Context.EventAdvertCoverageTypes.FindAsync([request.Id], cancellationToken);
            if (coverage is null) return Result.NotFound("Coverage not found");
            Context.EventAdvertCoverageTypes.Remove(coverage);
            await Context.SaveChangesAsync(cancellationToken);
            return Success();
        }
    }
}
