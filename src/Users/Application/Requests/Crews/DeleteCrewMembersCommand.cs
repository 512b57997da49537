/*
 * Removes the given members from one crew by deleting the matching crew-member rows; member ids
 * not in that crew are skipped, and nothing is saved when none match.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Users.Models.Entities;
using MediatR;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Requests.Crews
{
    public class DeleteCrewMembersCommand : Command
    {
        public Guid CrewId { get; set; }
        public string[] MemberIds { get; set; }
        public class Handler : CommandHandler<DeleteCrewMembersCommand>
        {
            public override async Task<Utility.DTO.Results.IResult> Handle(DeleteCrewMembersCommand request, CancellationToken cancellationToken)
            {
                // Both conditions must hold, so a member id belonging to another crew removes
                // nothing here.
                var crews = await db.CrewMembers
                    .Where(p => p.CrewId == request.CrewId && request.MemberIds.Contains(p.MemberId))
                    .ToListAsync(cancellationToken);
                if(crews.Count > 0)
                {
                    db.CrewMembers.RemoveRange(crews);
                    await db.SaveChangesAsync(cancellationToken);
                }
                // Success is returned even when no row matched.
                return Success();
            }
        }
    }
}
