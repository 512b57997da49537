/*
 * Holds a user id and a deletion date. The nested handler checks that the user exists, saves the
 * context and answers Accepted. The two helper methods send the delete-profile message by SMS or
 * by email and raise the matching send counter only when the send reports success.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Notifications;
using Microsoft.EntityFrameworkCore;
using Results = Lanvolio.Utility.Requests.Results;

namespace Lanvolio.Users.Application.Requests;

public class SendDeleteProfileMessageCommand : Utility.Requests.Command {
  public Guid   UserId      { get; set; }
  public DateTime DateDeleted { get; set; }

  public class Handler : Utility.Requests.CommandHandler<SendDeleteProfileMessageCommand> {
    public override async Task<IResult> Handle(SendDeleteProfileMessageCommand request, CancellationToken cancellationToken) {
      // FindAsync returns an already tracked user without a query, and queries the database
      // otherwise.
      var user = await Context.Users.FindAsync([request.UserId], cancellationToken);

      if (user is null) 
        return Results.NotFound($"We couldn't find user with id {request.UserId}");

      await SendDeleteProfileNotificationViaEmail(user);
      await SendDeleteProfileNotificationViaSMS(user);

      // The save count is not read; Accepted is returned whenever the user exists.
      await Context.SaveChangesAsync(cancellationToken);

      return Result.Accepted("Message Send");
    }

    /// <summary>
    /// The SMS counter rises only when the send returns true.
    /// </summary>
    public async Task SendDeleteProfileNotificationViaSMS(User user) {
      if (await user.SendSMSAsync(user.Notifications.CreateDeleteProfileMessage())) {
        user.Notifications.IncrementSMSSendCount();
      }
    }

    /// <summary>
    /// The mail counter rises only when the send returns true.
    /// </summary>
    public async Task SendDeleteProfileNotificationViaEmail(User user) {
      if (await user.SendEmailAsync(user.Notifications.CreateDeleteProfileMessage())) {
        user.Notifications.IncrementMailSendCount();
      }
    }

  }
}
