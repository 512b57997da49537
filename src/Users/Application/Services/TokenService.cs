/*
 * Signs the JWT that the host's bearer authentication checks, with the claims that
 * CurrentUserProvider reads, and stores the refresh token in UserTokens.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace Lanvolio.Users.Application.Services;

/// <summary>
/// Builds access tokens from the stored user row. It writes to the database only when a refresh
/// token is requested.
/// </summary>
public class TokenService(IApplicationDbContext db, IConfiguration configuration) : ITokenService
{
    public async Task<IResult<AuthResponse>> GetAccessToken(Guid userId, bool generateRefreshToken = false)
    {
        // FindAsync returns a user already tracked by this context without a query, and otherwise
        // reads the database.
        var user = await db.Users.FindAsync(userId);
        // An unknown id gives a NotFound result instead of throwing, and no token is built.
        if (user is null)
            return Result.NotFound<AuthResponse>("User not found");

        // The lifetime comes from Jwt:AccessTokenMinutes and is 60 minutes when the setting is
        // missing; a setting of 15 at 12:00 UTC expires the token at 12:15.
        var expires = DateTime.UtcNow.AddMinutes(configuration.GetValue("Jwt:AccessTokenMinutes", 60));
        // Null user fields become empty strings, so all six claims are present in every token.
        var claims = new[]
        {
            new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()),
            new Claim(ClaimTypes.Name, user.UserName ?? ""),
            new Claim(ClaimTypes.Email, user.Email ?? ""),
            new Claim(ClaimTypes.GivenName, user.FirstName ?? ""),
            new Claim(ClaimTypes.Surname, user.LastName ?? ""),
            new Claim(ClaimTypes.MobilePhone, user.PhoneNo ?? "")
        };
        // The key is the UTF-8 bytes of Jwt:Key. The ! only silences the nullable warning; a
        // missing key makes GetBytes throw ArgumentNullException.
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!));
        var jwt = new JwtSecurityToken(claims: claims, expires: expires,
            signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
        // ExpiresAt reuses the same expires value, so it matches the token's exp claim exactly.
        var response = new AuthResponse { UserId = user.Id, AccessToken = new JwtSecurityTokenHandler().WriteToken(jwt), ExpiresAt = expires };

        if (generateRefreshToken)
        {
            // 32 random bytes become a 44-character Base64 string. It is stored with a seven-day
            // expiry, separate from the access token's lifetime.
            response.RefreshToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            db.UserTokens.Add(new UserToken { UserId = user.Id, RefreshToken = response.RefreshToken, ExpiresAt = DateTime.UtcNow.AddDays(7) });
            await db.SaveChangesAsync(default);
        }
        return Result.Success(response);
    }
}
