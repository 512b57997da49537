/*
 * Handles the command that adds a user. The handler first rejects the request if an active user
 * already has the same user name, email or phone number. It then builds the user entity with a
 * confirmation code, a password hash and a profile-completeness flag, queues the new-account
 * email, clears the users cache and saves. Only after a save that writes rows does it publish
 * UserRegistrationConfirmedEvent. The result carries the new user's Id, or a failure message when
 * nothing was saved.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using FluentValidation;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility.Constants;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services.Abstractions.Caching;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Users;

public class AddUserCommand : Command<Guid>
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PhoneNo { get; set; }
    public string Email { get; set; }
}

public class AddUserCommandHandler(
    IApplicationDbContext db,
    IAuthenticationService authenticationService,
    IMediator mediator,
    ICacheInvalidationService cacheInvalidationService
) :
    CommandHandler<AddUserCommand, Guid>
{
    public override async Task<IResult<Guid>> Handle(AddUserCommand request, CancellationToken cancellationToken)
    {
        // The duplicate checks run in the order user name, email, phone, so a request that clashes
        // on several fields reports only the first. Inactive users are ignored, so a deactivated
        // account's values can be reused.
        if (await db.Users.AnyAsync(u => u.UserName == request.UserName && u.IsActive, cancellationToken))
        {
            throw new ConflictException(Errors.Messages.ExistingUserName);
        }

        if (await db.Users.AnyAsync(u => u.Email == request.Email && u.IsActive, cancellationToken))
        {
            throw new ConflictException(Errors.Messages.ExistingEmail);
        }

        if (await db.Users.AnyAsync(u => u.PhoneNo == request.PhoneNo && u.IsActive, cancellationToken))
        {
            throw new ConflictException(Errors.Messages.ExistingPhoneNo);
        }

        var user = Models.Entities.User.Create(request.UserName, request.FirstName, request.LastName, request.Email, request.PhoneNo, request.Password, false);
        
        user.ConfirmationCode = authenticationService.GenerateConfirmationCode();
        
        // The user the service returns replaces the local reference, so every later step works on
        // that returned instance.
        user = authenticationService.SeedUserPasswordHash(user);
        
        user.ProfileCompleteness = authenticationService.IsProfileCompleted(user);
        
        db.Users.Add(user);
        
        await user.SendEmailAsync(user.Notifications.CreateNewAccountMessage());

        cacheInvalidationService.ClearCache(new CacheEntityName(LanvolioEntityNames.Users));

        // SaveChangesAsync returns the number of rows written, and zero counts as failure. The
        // event is published only when at least one row was written, so its handlers always
        // receive the Id of a persisted user.
        var saved = await db.SaveChangesAsync(cancellationToken) > 0;
        if (saved)
            await mediator.Publish(new UserRegistrationConfirmedEvent()
            {
                UserId = user.Id,
                UserName = user.UserName,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
                PhoneNo = user.PhoneNo
            }, cancellationToken);

        return saved
            ? Result<Guid>.Success(user.Id)
            : Result<Guid>.Failure(Errors.Messages.ProblemSavingToDatabase);
    }
}
