/*
 * Exchanges a refresh token for a new AuthResponse: the stored token row is found by exact value
 * with its user loaded, and userService.RefreshToken produces the response for that user and
 * token.
 */
using Lanvolio.Utility;
using Lanvolio.Utility.Requests;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Users.Models.Entities;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Requests.Users
{
    public partial class RefreshTokenCommand : ICommand<AuthResponse>
    {
        public string RefreshToken {  get; set; } = null !;
        public partial class Handler : ICommandHandler<RefreshTokenCommand, AuthResponse>
        {
            public async Task<Utility.DTO.Results.IResult<AuthResponse>> Handle(RefreshTokenCommand request, CancellationToken cancellationToken)
            {
                var token = await db.UserTokens
                    .Include(p => p.User)
                    .FirstOrDefaultAsync(p => p.RefreshToken == request.RefreshToken);
                // An unknown token and a refresh that userService rejects both fall through to
                // INVALID_TOKEN.
                if (token != null)
                {
                    var refreshedToken = await userService.RefreshToken(token.User, request.RefreshToken);
                    if (refreshedToken.Success)
                        return Success(refreshedToken.Data);
                }
                return Failure<AuthResponse>(Constants.Validation.Token.INVALID_TOKEN);
            }
        }
    }
}
