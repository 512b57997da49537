/*
 * Removes the reminder recorded for an event and commits the deletion, failing with a not-found
 * message when none exists.
 */
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility;
using Microsoft.Extensions.Options;

namespace Lanvolio.Events.Application.Requests;

public class DeleteEventReminderCommand : ICommand
{
    public Guid EventId { get; set; }
}

public class DeleteEventReminderCommandHandler(IOptions<AppConfig> configuration,
    IUnitOfWork<MainDbContext> dbContext) : ICommandHandler<DeleteEventReminderCommand>
{
    public async Task<IResult> Handle(DeleteEventReminderCommand request, CancellationToken cancellationToken)
    {
        // Matches on EventId alone, so the reminder the repository returns for that event is
        // deleted whichever user it belongs to.
        var eventReminder = await dbContext.Repository<EventReminder>().FindAsync(r => r.EventId == request.EventId);

        if (eventReminder is null) return Result.Failed("Reminder not found");

        dbContext.Repository<EventReminder>().Delete(eventReminder);

        await dbContext.CommitAsync(cancellationToken);
        return Result.Success();
    }
}
