/*
 * Deletes crews given either a single id or a list of ids, and publishes one CrewDeletedEvent only
 * when at least one crew matched and was removed.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Requests;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System.Text.Json.Serialization;

namespace Lanvolio.Users.Application.Requests.Crews
{
    public partial class DeleteCrewCommand : ICommand
    {
        public Guid? CrewId { get; set; }
        public Guid[] CrewIds { get; set; }
        public partial class Handler : ICommandHandler<DeleteCrewCommand>
        {
            public async Task<Utility.DTO.Results.IResult> Handle(DeleteCrewCommand request, CancellationToken cancellationToken)
            {
                // A non-null CrewIds wins and CrewId is ignored; otherwise CrewId set gives a
                // one-item list, and both null give an empty list that matches nothing.
                request.CrewIds ??= request.CrewId is Guid crewId ? [crewId] : [];
                var crews = await db.Crews.Where(p => request.CrewIds.Contains(p.Id)).ToListAsync(cancellationToken);
                if (crews.Count > 0)
                {
                    db.Crews.RemoveRange(crews);
                    await db.SaveChangesAsync(cancellationToken);
                    // Only the first removed crew goes into the event; handlers needing every id
                    // read them from Command.CrewIds.
                    await PublishNotification(new CrewDeletedEvent
                    {
                        DeletedBy = new Utility.UserIdentity(user.Id, user.UserName),
                        DateDeleted = DateTime.Now,
                        Command = request,
                        Crew = crews.First(),
                    }, cancellationToken);
                }
                return Success();
            }
        }
    }
}
