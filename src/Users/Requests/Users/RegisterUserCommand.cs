/*
 * Handles self-registration. The handler rejects an email or phone number already used by an
 * active user, creates the user with the email as the user name, assigns a confirmation code,
 * hashes the supplied password, computes profile completeness, clears the users cache and saves.
 * It then publishes UserRegisteredEvent, whose handler sends the registration email, and returns
 * the new Id or a save failure.
 */
using FluentValidation;
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.Extensions;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility.Constants;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services.Abstractions.Caching;
using MediatR;
using Microsoft.EntityFrameworkCore;


namespace Lanvolio.Users.Requests.Users;

public class RegisterUserCommand : Command<Guid>
{
        
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Password { get; set; }
    public string ConfirmPassword { get; set; }
    public string Email { get; set; }
    public string PhoneNo { get; set; }
    public int YearOfBirth { get; set; }
    public Guid? StateId { get; set; }
    public Guid? TownId { get; set; }
    public Guid? LgaId { get; set; }
    public Guid? CountryId { get; set; }
    public Guid[] Personas { get; set; }
    public bool AgreeToTermsAndConditions { get; set; }

}
    
public class RegisterUserCommandHandler(
    IApplicationDbContext db,
    IAuthenticationService authenticationService,
    IMediator mediator,
    ICacheInvalidationService cacheInvalidationService
) :
    CommandHandler<RegisterUserCommand, Guid>
{
    public override async Task<IResult<Guid>> Handle(RegisterUserCommand request, CancellationToken cancellationToken)
    {
        // No separate user-name check is made because the email is passed as the first argument to
        // Create, the slot that AddUserCommand fills with UserName. Only active users count here.
        if (await db.Users.AnyAsync(u => u.Email == request.Email && u.IsActive, cancellationToken))
        {
            throw new ConflictException(Errors.Messages.ExistingEmail);
        }

        if (await db.Users.AnyAsync(u => u.PhoneNo == request.PhoneNo && u.IsActive, cancellationToken))
        {
            throw new ConflictException(Errors.Messages.ExistingPhoneNo);
        }

        var user = Models.Entities.User.Create(request.Email, request.FirstName, request.LastName, request.Email,
            request.PhoneNo);

        user.ConfirmationCode = authenticationService.GenerateConfirmationCode();
        
        // This overload takes the plain password from the request as its second argument.
        user = authenticationService.SeedUserPasswordHash(user, request.Password);
        
        user.ProfileCompleteness = authenticationService.IsProfileCompleted(user);

        db.Users.Add(user);

        cacheInvalidationService.ClearCache(new CacheEntityName(LanvolioEntityNames.Users));

        var saved = await db.SaveChangesAsync(cancellationToken) > 0;
        // The event is published whether or not the save wrote rows, so the registration email
        // handler runs on the failure path as well.
        await mediator.Publish(new UserRegisteredEvent(user), cancellationToken);

        return saved
            ? Result<Guid>.Success(user.Id)
            : Result<Guid>.Failure(Errors.Messages.ProblemSavingToDatabase);
    }
}
