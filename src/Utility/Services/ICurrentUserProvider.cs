/*
 * The signed-in user, read from the claims of the bearer token of the request in flight. Without
 * a token the id is Guid.Empty and the other values are null.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace Lanvolio.Utility.Services;

public interface ICurrentUserProvider
{
    Guid GetUserId();
    string GetEmail();
    string GetFirstName();
    string GetLastName();
    string GetPhoneNumber();
    UserIdentity GetIdentity();
}

public class CurrentUserProvider(IHttpContextAccessor accessor) : ICurrentUserProvider
{
    private string Claim(string type) => accessor.HttpContext?.User.FindFirst(type)?.Value;

    public Guid GetUserId() => Guid.TryParse(Claim(ClaimTypes.NameIdentifier), out var id) ? id : Guid.Empty;
    public string GetEmail() => Claim(ClaimTypes.Email);
    public string GetFirstName() => Claim(ClaimTypes.GivenName);
    public string GetLastName() => Claim(ClaimTypes.Surname);
    public string GetPhoneNumber() => Claim(ClaimTypes.MobilePhone);
    public UserIdentity GetIdentity() => new(GetUserId(), Claim(ClaimTypes.Name));
}
