/*
 * Issues an access token for a user id, optionally with a refresh token. The token is wrapped in a
 * result that can also report failure.
 */
using Lanvolio.Utility.DTO.Results;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Threading.Tasks;
using System;
using Lanvolio.Users.Models.DTO;

namespace Lanvolio.Users.Application.Services
{
    public interface ITokenService
    {
        Task<IResult<AuthResponse>> GetAccessToken(Guid userId, bool generateRefreshToken = false);
    }
}
