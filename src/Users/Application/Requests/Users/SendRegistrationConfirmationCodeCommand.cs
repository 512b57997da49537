/*
 * Sends a registration confirmation code, either on request or when a UserRegisteredEvent is
 * published. The handler loads the user, generates a code and asks the account service to send it.
 * Success carries a message naming the user's email. Two failed sends, or any exception (logged
 * with the email), yield a generic error.
 */
using Lanvolio.Utility.CodeGen;
using Lanvolio.Utility.Extensions;
using Lanvolio.Users.Requests.Users;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Configuration;
using Lanvolio.Utility.DTO.Results;
using MediatR;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Utility.Requests;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Microsoft.Extensions.Logging;
using Lanvolio.Users.Application.Contracts.Repository.Users;

namespace Lanvolio.Users.Application.Requests.Users;
public partial class SendRegistrationConfirmationCodeCommand : Command
{
    public Guid UserId { get; set; }

    public partial class Handler : CommandHandler<SendRegistrationConfirmationCodeCommand>, INotificationHandler<UserRegisteredEvent>
    {
        public override async Task<IResult> Handle(SendRegistrationConfirmationCodeCommand request, CancellationToken cancellationToken)
        {
            var user = await _uow.UserRepository.GetUserByIdAsync(request.UserId);
            try 
            {
                // The code is derived from the user id text and _codeGenSetting, and the same code
                // is used for both send attempts.
                var confirmationCode = CodeGenerator.GenerateCode(request.UserId.ToString(), _codeGenSetting);
                
                // A failed first send is tried once more; if that fails too, the error below is answered.
                if(await _accountService.SendConfirmationCodeAsync(user, confirmationCode)
                    || await _accountService.SendConfirmationCodeAsync(user, confirmationCode))
                    return Result.SuccessWithMessage($"Confirmation cod sent to '{user.Email}'");
            }
            catch(Exception e) 
            {
                _logger.SendConfirmationCodeFailed(user.Email, e);
            }
            return Result.Error("An error occured while sending confirmation code. Please try again later.");            
        }

        async Task INotificationHandler<UserRegisteredEvent>.Handle(UserRegisteredEvent notification, CancellationToken cancellationToken)
        {
            // The event path builds the command from the event's user id and reuses the handler
            // above. Its result is awaited but dropped, so a failed send never reaches the event's
            // publisher.
            await Handle(new SendRegistrationConfirmationCodeCommand { UserId = notification.User.Id }, cancellationToken);
        }
    }
}
