/*
 * Overwrites a user's name, email and phone with the request values, stamps the change with the
 * caller's identity and the current UTC time, then saves.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Users;

public partial class UpdateUserCommandHandler : Utility.Requests.ICommandHandler<UpdateUserCommand> {
  public async Task<IResult> Handle(UpdateUserCommand request, CancellationToken cancellationToken) {
    var user = await Context.Users.FirstOrDefaultAsync(user => user.Id == request.UserId, cancellationToken);

    if (user is null)
        return Result.NotFound("User not found");

    // Every field is replaced outright, so an empty string in the request clears the stored value.
    user.FirstName = request.FirstName;
    user.LastName = request.LastName;    
    user.Email = request.Email;
    user.PhoneNo = request.PhoneNo;
    user.UpdateTimeStamps(UserIdentity, DateTime.UtcNow);

    var userUpdated = await Context.SaveChangesAsync(cancellationToken);

    // At least one written row counts as success.
    return 
      Result.SuccessWhen(userUpdated, _ => userUpdated > 0, "Update has failed");
  }
}
