/*
 * The administration jobs through POST /api/{name}, signed in: users added, listed, updated,
 * disabled, given roles and deleted; the emailed password reset; roles with menus and permissions;
 * crews with members. Unknown ids get the handlers' not-found answers.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Lanvolio.Tests;

/// <summary>
/// Drives the administration handlers end to end through Api.Post and Api.PostForm. Each test first
/// registers and signs in its own account, then passes that bearer token to the calls. Passwords
/// and reset codes that the program mails are read back from UsersTests.Outbox with regular
/// expressions, so a test can act on what was sent. Every class in the "api" collection shares one
/// Api fixture, whose constructor recreates the database once, and xUnit runs that collection's
/// tests one at a time. Rows left by one test stay visible to the next, which is why each test uses
/// its own emails and names.
/// </summary>
[Collection("api")]
public class AdministrationTests(Api api)
{
    /// <summary>
    /// Registers the account, then logs in with the shared UsersTests.Password and answers the
    /// accessToken from the login data; the later calls pass that token as the bearer header.
    /// </summary>
    private async Task<string> SignIn(string email)
    {
        await UsersTests.Register(api, email);
        return (await api.Post("LoginCommand", new { userName = email, password = UsersTests.Password })).Data().GetProperty("accessToken").GetString();
    }

    /// <summary>
    /// Keeps only the messages whose first line is "To: " plus the email, matches each against the
    /// pattern, and takes the last one that matched, so a newer mail wins over an older one. Last
    /// throws when nothing matched, which fails the test instead of answering an empty match.
    /// </summary>
    private static Match Mailed(string email, string pattern) =>
        UsersTests.Outbox().Where(m => m.StartsWith($"To: {email}\n")).Select(m => Regex.Match(m, pattern)).Last(m => m.Success);

    [Fact]
    public async Task An_added_user_signs_in_with_the_mailed_password_and_is_listed_updated_disabled_given_a_role_and_deleted()
    {
        var token = await SignIn("admin@x.com");
        // AddUserCommand answers the new user's id as a plain string in data, not as an object
        // with an id property, so Id() would not work here.
        var id = (await api.Post("AddUserCommand", new { userName = "added", firstName = "Bo", lastName = "Ike", email = "added@x.com", phoneNo = "0802" }, token)).Data().GetString();
        // Group 1 of "password is (\S+)" is the run of non-space characters after the phrase,
        // which is the generated password.
        var password = Mailed("added@x.com", @"password is (\S+)").Groups[1].Value;
        // The login uses the user name given at creation rather than the email, and the password
        // comes only from the mail.
        Assert.True((await api.Post("LoginCommand", new { userName = "added", password })).Succeeded());

        Assert.True((await api.Post("UpdateUserCommand", new { userId = id, firstName = "Bola", lastName = "Ike", email = "added@x.com", phoneNo = "0803" }, token)).Succeeded());
        // The profile is disabled and then enabled again, and each direction must answer success.
        Assert.True((await api.Post("DisableOrEnableUserProfileCommand", new { userId = id, value = false }, token)).Succeeded());
        Assert.True((await api.Post("DisableOrEnableUserProfileCommand", new { userId = id, value = true }, token)).Succeeded());
        var roleId = (await api.Post("AddRoleCommand", new { name = "Editor" }, token)).Data().GetString();
        Assert.True((await api.Post("SetUserRoleCommand", new { userId = id, roleIds = new[] { roleId } }, token)).Succeeded());
        // GetUserRoleQuery answers an array of role entries, so [0] is the first role held.
        Assert.Equal("Editor", (await api.Post("GetUserRoleQuery", new { userId = id }, token)).Data()[0].GetProperty("roleName").GetString());

        // The list is filtered by user name and paged. Each item carries roles as plain role-name
        // strings, and the item shows the first name from the update above.
        var listed = (await api.Post("GetUsersQuery", new { userName = "added", pageNumber = 1, pageSize = 10 }, token)).Data().GetProperty("items")[0];
        Assert.Equal("Bola", listed.GetProperty("firstName").GetString());
        Assert.Equal("Editor", listed.GetProperty("roles")[0].GetString());

        // Before the delete, the user's roles are replaced by a role named BusinessOwner, and the
        // delete must still succeed while the user holds it.
        var owner = (await api.Post("AddRoleCommand", new { name = "BusinessOwner" }, token)).Data().GetString();
        Assert.True((await api.Post("SetUserRoleCommand", new { userId = id, roleIds = new[] { owner } }, token)).Succeeded());
        Assert.True((await api.Post("DeleteUserCommand", new { userId = id }, token)).Succeeded());
        // A second delete of the same id answers 404, so the first delete really removed the user.
        Assert.Equal(404, (await api.Post("DeleteUserCommand", new { userId = id }, token)).Status());
        // Only a random userId is sent; an unknown id answers 404 rather than a validation
        // failure.
        Assert.Equal(404, (await api.Post("UpdateUserCommand", new { userId = Guid.NewGuid() }, token)).Status());
    }

    [Fact]
    public async Task A_password_reset_is_confirmed_only_with_the_mailed_code_and_the_new_password_signs_in()
    {
        var token = await SignIn("reset@x.com");
        // A wrong old password answers 401 and leaves the password as it was, so the next change
        // with the real password succeeds.
        Assert.Equal(401, (await api.Post("ChangePasswordCommand", new { oldPassword = "wrong", newPassword = "Taken#1" }, token)).Status());
        Assert.True((await api.Post("ChangePasswordCommand", new { oldPassword = UsersTests.Password, newPassword = "Changed#1" }, token)).Succeeded());
        Assert.True((await api.Post("LoginCommand", new { userName = "reset@x.com", password = "Changed#1" })).Succeeded());

        // No token is sent: the reset is asked for by user name alone, signed out.
        Assert.True((await api.Post("ResetPasswordCommand", new { userName = "reset@x.com", reason = "forgotten" })).Succeeded());
        // Group 1 is the digit code and group 2 the user id; both come from the mailed text, the
        // only place the test can learn them.
        var mail = Mailed("reset@x.com", @"reset code is (\d+) for user id (\S+)");
        var userId = mail.Groups[2].Value;
        // A wrong code answers 422, and the password stays unchanged until the real code is sent
        // on the next line.
        Assert.Equal(422, (await api.Post("ConfirmPasswordResetCommand", new { userId, password = "New#123", confirmationCode = "000" })).Status());
        Assert.True((await api.Post("ConfirmPasswordResetCommand", new { userId, password = "New#123", confirmationCode = mail.Groups[1].Value })).Succeeded());
        Assert.True((await api.Post("LoginCommand", new { userName = "reset@x.com", password = "New#123" })).Succeeded());
        // An unknown user name answers 404 even with no reason given.
        Assert.Equal(404, (await api.Post("ResetPasswordCommand", new { userName = "nobody" })).Status());
    }

    [Fact]
    public async Task A_role_is_added_renamed_given_menus_and_permissions_listed_and_deleted()
    {
        var token = await SignIn("roles@x.com");
        var roleId = (await api.Post("AddRoleCommand", new { name = "Manager" }, token)).Data().GetString();
        // The duplicate check ignores case: "manager" clashes with "Manager" and answers 409.
        Assert.Equal(409, (await api.Post("AddRoleCommand", new { name = "manager" }, token)).Status());
        // "Manage_" is accepted although "Manager" exists, so the underscore, a single-character
        // wildcard in SQL LIKE patterns, is not matched as one.
        Assert.True((await api.Post("AddRoleCommand", new { name = "Manage_" }, token)).Succeeded());
        Assert.True((await api.Post("UpdateRoleCommand", new { roleId, name = "Head", description = "runs things" }, token)).Succeeded());
        Assert.True((await api.Post("SetRoleMenuCommand", new { roleId, menuIds = new[] { "users", "events" } }, token)).Succeeded());
        // Sending the same menus again must still answer success rather than a duplicate failure.
        Assert.True((await api.Post("SetRoleMenuCommand", new { roleId, menuIds = new[] { "users", "events" } }, token)).Succeeded());
        Assert.True((await api.Post("SetRolePermissionCommand", new { roleId, permissionCode = new[] { "users.manage" } }, token)).Succeeded());
        // The query takes "page" rather than "pageNumber". The lower-case fragment "hea" finds the
        // renamed "Head" role, and the description set by the update comes back.
        var roles = (await api.Post("GetRolesQuery", new { name = "hea", page = 1, pageSize = 10 }, token)).Data().GetProperty("items");
        Assert.Equal("runs things", roles[0].GetProperty("description").GetString());
        Assert.True((await api.Post("DeleteRoleCommand", new { roleId }, token)).Succeeded());
        Assert.Equal(404, (await api.Post("DeleteRoleCommand", new { roleId }, token)).Status());
        // Once no role matches, the query answers 404 rather than an empty item list.
        Assert.Equal(404, (await api.Post("GetRolesQuery", new { name = "hea", page = 1, pageSize = 10 }, token)).Status());
    }

    [Fact]
    public async Task Menus_that_are_not_all_set_answer_the_failure()
    {
        var token = await SignIn("menus@x.com");
        var roleId = (await api.Post("AddRoleCommand", new { name = "Usher" }, token)).Data().GetString();
        // One unknown menu id among known ones makes the whole assignment answer 400 with the
        // message below.
        var refused = await api.Post("SetRoleMenuCommand", new { roleId, menuIds = new[] { "users", "unknown" } }, token);
        Assert.Equal((400, "Menu assignment failed"), (refused.Status(), refused.GetProperty("message").GetString()));
    }

    [Fact]
    public async Task A_role_already_held_is_not_given_again()
    {
        var token = await SignIn("holder@x.com");
        // UsersTests.Register answers the new user's id; this user is never signed in and only
        // receives roles.
        var userId = await UsersTests.Register(api, "held@x.com");
        var held = (await api.Post("AddRoleCommand", new { name = "Marshal" }, token)).Data().GetString();
        var added = (await api.Post("AddRoleCommand", new { name = "Steward" }, token)).Data().GetString();
        Assert.True((await api.Post("SetUserRoleCommand", new { userId, roleIds = new[] { held } }, token)).Succeeded());
        // Assigning only a role the user already holds answers the "Error Assigning Role" message.
        Assert.Equal("Error Assigning Role", (await api.Post("SetUserRoleCommand", new { userId, roleIds = new[] { held } }, token)).GetProperty("message").GetString());
        // A list mixing the held role and a new one succeeds, and the count of two roles on the
        // next line shows the held role was not stored twice.
        Assert.True((await api.Post("SetUserRoleCommand", new { userId, roleIds = new[] { held, added } }, token)).Succeeded());
        Assert.Equal(2, (await api.Post("GetUserRoleQuery", new { userId }, token)).Data().GetArrayLength());
    }

    [Fact]
    public async Task A_crew_is_created_given_two_members_loses_one_is_renamed_read_back_and_deleted()
    {
        var token = await SignIn("crew@x.com");
        var members = new[] { await UsersTests.Register(api, "m1@x.com"), await UsersTests.Register(api, "m2@x.com") };
        // Posts a multipart form with a name, a description and a one-byte image typed image/png
        // under the file name crew.png, and answers data.id from the result.
        async Task<string> CreateCrew(string name) => (await api.PostForm("CreateCrewCommand", new MultipartFormDataContent { { new StringContent(name), "name" },
            { new StringContent("builds stages"), "description" }, { new ByteArrayContent([1]) { Headers = { ContentType = new("image/png") } }, "image", "crew.png" } }, token)).Id();
        var crewId = await CreateCrew("Stage");

        // Adding two members answers an array of two entries.
        Assert.Equal(2, (await api.Post("AddCrewMembersCommand", new { crewId, memberIds = members }, token)).Data().GetArrayLength());
        // One freshly registered user and one random id that belongs to no user.
        var third = new[] { await UsersTests.Register(api, "m3@x.com"), Guid.NewGuid().ToString() };
        var added = await api.Post("AddCrewMembersCommand", new { crewId, memberIds = third }, token);
        // The call still succeeds with the unknown id in it, and data now holds three entries, one
        // more than before, although two ids were sent.
        Assert.Equal((true, 3), (added.Succeeded(), added.Data().GetArrayLength()));
        Assert.Equal(404, (await api.Post("AddCrewMembersCommand", new { crewId = Guid.NewGuid(), memberIds = members }, token)).Status());
        // members[..1] is a range that keeps only the first member id.
        Assert.True((await api.Post("DeleteCrewMembersCommand", new { crewId, memberIds = members[..1] }, token)).Succeeded());
        Assert.True((await api.Post("UpdateCrewCommand", new { crewId, name = "Lights" }, token)).Succeeded());
        Assert.Equal(404, (await api.Post("UpdateCrewCommand", new { crewId = Guid.NewGuid(), name = "Lights" }, token)).Status());
        var crew = (await api.Post("GetCrewQuery", new { id = crewId }, token)).Data()[0];
        Assert.Equal("Lights", crew.GetProperty("name").GetString());
        // The stored image URL keeps the .png extension of the uploaded file name.
        Assert.EndsWith(".png", crew.GetProperty("imageUrl").GetString());

        Assert.True((await api.Post("DeleteCrewCommand", new { crewIds = new[] { crewId } }, token)).Succeeded());
        // After the delete, reading the crew answers an empty array rather than 404.
        Assert.Equal(0, (await api.Post("GetCrewQuery", new { id = crewId }, token)).Data().GetArrayLength());
        var single = await CreateCrew("Sound");
        // The delete also accepts a single crewId in place of a crewIds array.
        Assert.True((await api.Post("DeleteCrewCommand", new { crewId = single }, token)).Succeeded());
        Assert.Equal(0, (await api.Post("GetCrewQuery", new { id = single }, token)).Data().GetArrayLength());
    }
}
