/*
 * Renames a crew found by id, returning NotFound when no crew has that id.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Requests;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Requests.Crews
{
    public partial class UpdateCrewCommand : ICommand
    {
        public Guid CrewId { get; set; }
        public string Name { get; set; }
        public partial class Handler : ICommandHandler<UpdateCrewCommand>
        {
            public async Task<Utility.DTO.Results.IResult> Handle(UpdateCrewCommand request, CancellationToken cancellationToken)
            {
                var crew = await db.Crews.FirstOrDefaultAsync(p => p.Id == request.CrewId);
                if (crew != null)
                {
                    // Only the name changes; the tracked entity is written by the following save.
                    crew.Name = request.Name;
                    await db.SaveChangesAsync(cancellationToken);
                }
                // The same null check picks the result, so a missing crew gives NotFound without
                // saving, while a found one is saved before Success.
                return crew != null ? Success() : Utility.DTO.Results.Result.NotFound("Could not find crew");
            }
        }
    }
}
