/*
 * The program under test on a database of its own, and the calls a client makes: POST /api/{name}
 * with a JSON body or a multipart form, optionally signed in with a bearer token.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Lanvolio;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Tests;

public class Api : WebApplicationFactory<Program>
{
    public Api()
    {
        using var scope = Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<MainDbContext>().Database;
        db.EnsureDeleted();
        db.EnsureCreated();
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.UseSetting("ConnectionStrings:Default", "Host=localhost;Port=5432;Username=postgres;Database=lanvolio_tests");

    /// <summary>What the program stored, read straight from its database.</summary>
    public T Read<T>(Func<MainDbContext, T> read)
    {
        using var scope = Services.CreateScope();
        return read(scope.ServiceProvider.GetRequiredService<MainDbContext>());
    }

    public Task<JsonElement> Post(string name, object body, string token = null) => Post(CreateClient(), name, body, token);

    /// <summary>The same call through another client, such as one of a host with other services.</summary>
    public static async Task<JsonElement> Post(HttpClient client, string name, object body, string token = null) =>
        await Send(client, new HttpRequestMessage(HttpMethod.Post, $"/api/{name}") { Content = JsonContent.Create(body) }, token);

    public async Task<JsonElement> PostForm(string name, MultipartFormDataContent form, string token = null) =>
        await Send(CreateClient(), new HttpRequestMessage(HttpMethod.Post, $"/api/{name}") { Content = form }, token);

    private static async Task<JsonElement> Send(HttpClient client, HttpRequestMessage message, string token)
    {
        if (token != null) message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        var response = await client.SendAsync(message);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<Api>;

public static class JsonElementExtensions
{
    public static bool Succeeded(this JsonElement result) => result.GetProperty("succeeded").GetBoolean();
    public static int Status(this JsonElement result) => result.GetProperty("statusCode").GetInt32();
    public static JsonElement Data(this JsonElement result) => result.GetProperty("data");
    public static string Id(this JsonElement result) => result.Data().GetProperty("id").GetString();
}
