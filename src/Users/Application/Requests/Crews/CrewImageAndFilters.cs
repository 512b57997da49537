/*
 * The base class of the crew handlers written as partial classes; a created crew's image is
 * uploaded once the crew is saved; and the filters of the crew list.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Requests;
using MediatR;

namespace Lanvolio.Users.Application.Requests.Crews;

public partial class CreateCrewCommand
{
    public partial class Handler : HandlerBase, INotificationHandler<CrewCreatedEvent>
    {
        public async Task Handle(CrewCreatedEvent notification, CancellationToken cancellationToken)
        {
            if (notification.Command.Image is null) return;
            var upload = await Resolve<IFileUploader>().UploadAsync(notification.Command.Image, "crews", UploadMode.Image);
            notification.Crew.ImageUrl = upload.ImageResult?.Url;
            await db.SaveChangesAsync(cancellationToken);
        }
    }
}

public partial class UpdateCrewCommand { public partial class Handler : HandlerBase; }

public partial class DeleteCrewCommand { public partial class Handler : HandlerBase; }

public partial class GetCrewQuery
{
    public ApprovalStatus? Status { get; set; }
    public bool? Authenticate { get; set; }
    public MaritalStatus? MaritalStatus { get; set; }
    public EmploymentStatus? EmploymentStatus { get; set; }
    public Engagement? Engagement { get; set; }

    public partial class Handler : HandlerBase;
}
