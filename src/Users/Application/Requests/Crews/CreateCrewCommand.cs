/*
 * Creates a crew holding the request's name and description, stores it, then publishes a
 * CrewCreatedEvent naming the current user as creator before returning the crew mapped to CrewDto.
 * The event carries both the stored entity and the whole command, so its handlers can read request
 * fields that the crew itself does not hold.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Requests;
using MediatR;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;

namespace Lanvolio.Users.Application.Requests.Crews
{
    public partial class CreateCrewCommand : ICommand<CrewDto>
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string[] MemberIds { get; set; }
        public IFormFile? Image { get; set; }
        public partial class Handler : ICommandHandler<CreateCrewCommand, CrewDto>
        {
            public async Task<Utility.DTO.Results.IResult<CrewDto>> Handle(CreateCrewCommand request, CancellationToken cancellationToken)
            {
                Crew crew = new()
                {
                    Name = request.Name,
                    Description = request.Description,
                };
                await db.Crews.AddAsync(crew, cancellationToken);
                // Saving comes before publishing, so event handlers only run for a crew that is
                // already stored.
                await db.SaveChangesAsync(cancellationToken);
                await PublishNotification(new CrewCreatedEvent
                {
                    CreatedBy = new Utility.UserIdentity(user.Id, user.UserName),
                    DateCreated = DateTime.Now,
                    Command = request,
                    Crew = crew,
                }, cancellationToken);
                return Success(mapper.Map<CrewDto>(crew));
            }
        }
    }
}
