/*
 * The user jobs through POST /api/{name}: registration with its emailed code, confirmation, sign-in,
 * profile, refresh, log-out, following and profile deletion, with the wrong-code, wrong-password and
 * duplicate-email answers.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Lanvolio.Tests;

/// <summary>
/// Covers registration with its emailed confirmation code, login, profile, token refresh, log-out,
/// following and profile deletion, each posted through the shared Api fixture. The static helpers
/// Register, Login and Password are also used by PaymentsTests to get signed-in users. Sent mail is
/// read from files in an "outbox" folder under the test output directory, and codes and messages
/// are found by matching the "To: " header at the start of each file. Every test registers its own
/// emails, because a repeated email is a conflict.
/// </summary>
[Collection("api")]
public class UsersTests(Api api)
{
    /// <summary>
    /// One password for every test user; Login uses it unless another is passed.
    /// </summary>
    internal const string Password = "Secret#123";

    /// <summary>
    /// The email is sent as the phone number too, so each registration also has its own phone
    /// number. The returned data string is what the tests use as the user's id.
    /// </summary>
    internal static async Task<string> Register(Api api, string email) =>
        (await api.Post("RegisterUserCommand", new { firstName = "Ada", lastName = "Obi", password = Password, confirmPassword = Password, email, phoneNo = email })).Data().GetString();

    /// <summary>
    /// Reads every file in the outbox folder as text, in the order of their sorted paths.
    /// </summary>
    internal static IEnumerable<string> Outbox() =>
        Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "outbox")).Order().Select(File.ReadAllText);

    /// <summary>
    /// Keeps the messages addressed to this email, matches "code is " followed by digits, and
    /// returns the digits of the last match in that order. Last throws if no such message holds a
    /// code.
    /// </summary>
    private static string EmailedCode(string email) =>
        Outbox().Where(m => m.StartsWith($"To: {email}\n")).Select(m => Regex.Match(m, @"code is (\d+)")).Last(m => m.Success).Groups[1].Value;

    /// <summary>
    /// The email is sent as the user name.
    /// </summary>
    internal static async Task<JsonElement> Login(Api api, string email, string password = Password) =>
        await api.Post("LoginCommand", new { userName = email, password });

    [Fact]
    public async Task A_registered_user_confirms_the_emailed_code_and_a_wrong_code_is_refused()
    {
        await Register(api, "confirm@x.com");
        // A made-up code is refused before the real emailed code is sent.
        Assert.False((await api.Post("ConfirmRegistrationCommand", new { confirmationCode = "wrong" })).Succeeded());
        Assert.True((await api.Post("ConfirmRegistrationCommand", new { confirmationCode = EmailedCode("confirm@x.com") })).Succeeded());
    }

    [Fact]
    public async Task A_duplicate_email_is_a_conflict()
    {
        await Register(api, "twice@x.com");
        // The phone number and names differ, so the 409 comes from the repeated email alone.
        Assert.Equal(409, (await api.Post("RegisterUserCommand", new { firstName = "B", lastName = "C", password = Password, email = "twice@x.com", phoneNo = "other" })).Status());
    }

    [Fact]
    public async Task Login_answers_a_token_that_reads_the_profile_and_refreshes_and_a_wrong_password_is_refused()
    {
        var id = await Register(api, "login@x.com");
        // A wrong password is answered with 401.
        Assert.Equal(401, (await Login(api, "login@x.com", "wrong")).Status());

        var auth = (await Login(api, "login@x.com")).Data();
        var token = auth.GetProperty("accessToken").GetString();
        // The access token reads the profile of the id that Register returned.
        Assert.Equal("login@x.com", (await api.Post("GetUserProfileQuery", new { userId = id }, token)).Data().GetProperty("email").GetString());

        var refreshed = await api.Post("RefreshTokenCommand", new { refreshToken = auth.GetProperty("refreshToken").GetString() });
        // A refresh returns a new refresh token, different from the one it was given.
        Assert.NotEqual(auth.GetProperty("refreshToken").GetString(), refreshed.Data().GetProperty("refreshToken").GetString());
        Assert.False((await api.Post("RefreshTokenCommand", new { refreshToken = "unknown" })).Succeeded());
    }

    [Fact]
    public async Task Log_out_revokes_the_refresh_token()
    {
        await Register(api, "logout@x.com");
        var auth = (await Login(api, "logout@x.com")).Data();
        Assert.True((await api.Post("LogOutCommand", new { }, auth.GetProperty("accessToken").GetString())).Succeeded());
        var refused = await api.Post("RefreshTokenCommand", new { refreshToken = auth.GetProperty("refreshToken").GetString() });
        // After log-out, the old refresh token fails and the response data is null.
        Assert.Equal((false, JsonValueKind.Null), (refused.Succeeded(), refused.Data().ValueKind));
    }

    [Fact]
    public async Task A_user_follows_another_who_gets_the_delete_message_and_is_deleted()
    {
        await Register(api, "follower@x.com");
        var token = (await Login(api, "follower@x.com")).Data().GetProperty("accessToken").GetString();
        var other = await Register(api, "followed@x.com");

        Assert.True((await api.Post("FollowUserCommand", new { userId = other }, token)).Succeeded());
        // The profile is read without a token and shows the one follower just added.
        Assert.Equal(1, (await api.Post("GetUserProfileQuery", new { userId = other })).Data().GetProperty("followers").GetInt32());

        // The request is answered with 202, and the message then shows up in the outbox.
        Assert.Equal(202, (await api.Post("SendDeleteProfileMessageCommand", new { userId = other }, token)).Status());
        Assert.Contains(Outbox(), m => m.StartsWith("To: followed@x.com\nSubject: Your profile is being deleted"));

        Assert.True((await api.Post("DeleteProfileCommand", new { userId = other }, token)).Succeeded());
        // After deletion the profile query returns null data.
        Assert.Equal(JsonValueKind.Null, (await api.Post("GetUserProfileQuery", new { userId = other })).Data().ValueKind);
    }
}
