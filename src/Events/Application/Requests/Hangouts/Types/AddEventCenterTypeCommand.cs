/*
 * Adds an event centre type with a unique name. The handler builds an EventCentreType and rejects
 * the request when any stored type has the same name; otherwise it adds and saves the type. The
 * returned DTO carries the type's id, name, description and an icon URL.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using Lanvolio.Events.Contracts.Database;

namespace Lanvolio.Events.Application.Requests.Hangouts.Types
{
    public class AddEventCenterTypeCommand : ICommand<EventCenterTypeDto>
    {
        public string Name { get; set; }
        public string? Description { get; set; }

        public class Handler(IEventCenterRepository repo) : ICommandHandler<AddEventCenterTypeCommand, EventCenterTypeDto>
        {
            public async Task<IResult<EventCenterTypeDto>> Handle(AddEventCenterTypeCommand request, CancellationToken cancellationToken)
            {
                var center = new EventCentreType(request.Name, request.Description);
                var exists = await repo.AnyAsync(it=>it.Name == request.Name);
                if (exists)
                    return ResultFactory.Error<EventCenterTypeDto>('\'' + request.Name + "\' is already available");

                repo.Add(center);
                var result = await repo.SaveAllAsync();
                // The icon URL is the GetUrl of the first image whose Type is ImageType.Icon, or
                // null when the centre has no such image.
                return (result > 0)
                    ? ResultFactory.Success(new EventCenterTypeDto(center.Id, center.Name, center.Description, center.Images.Where(it=>it.Type == ImageType.Icon).Select(i => i.GetUrl).FirstOrDefault()))
                    : ResultFactory.Error<EventCenterTypeDto>("Unable to add Event Center Type");
            }
        }
    }
}
