/*
 * The constructors and fields of the Users handlers written as partial classes.
 */
using Lanvolio.Users.Application.Contracts.Repository.Users;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Utility.CodeGen;
using Lanvolio.Utility.Requests;
using Microsoft.Extensions.Logging;

namespace Lanvolio.Users.Application.Requests.Users;

public partial class LoginCommand
{
    public partial class Handler : HandlerBase;
}

public partial class RefreshTokenCommand
{
    public partial class Handler : HandlerBase;
}

public partial class GetUserProfileQuery
{
    public partial class Handler(IUnitOfWork _uow);
}

public partial class SendRegistrationConfirmationCodeCommand
{
    public partial class Handler(IUnitOfWork _uow, IAccountService _accountService, ILogger<Handler> _logger)
    {
        /// <summary>
        /// Each handler instance creates its own CodeGenSetting with the type's default values;
        /// unlike the unit of work, account service and logger, it does not come through the
        /// constructor.
        /// </summary>
        private readonly CodeGenSetting _codeGenSetting = new();
    }
}

public partial class SetUserPersonaCommand
{
    public partial class Handler(IUnitOfWork _uow, ILogger<Handler> _logger);
}
