/*
 * The host: registers the application, the main context on PostgreSQL, the services and JWT bearer
 * sign-in, then answers POST /api/{name} by sending the MediatR request of that name, read from
 * the JSON body (or from a multipart form when it has a file), and writing its result as JSON.
 */
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using FluentValidation;
using Lanvolio;
using Lanvolio.Application;
using Lanvolio.Application.Repository;
using Lanvolio.Application.Services;
using Lanvolio.Events.Services;
using Lanvolio.Locations.Models.Queries;
using Lanvolio.Payments.Application.Contracts.Services.View;
using Lanvolio.Payments.Application.Services;
using Lanvolio.Payments.Application.Services.PaymentChannelService;
using Lanvolio.Utility;
using Lanvolio.Utility.Exceptions;
using HandlerBase = Lanvolio.Utility.Requests.HandlerBase;
using Lanvolio.Utility.Services;
using Lanvolio.Users.Extensions;
using Lanvolio.Events.Extensions;
using MediatR;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Result = Lanvolio.Utility.DTO.Results.Result;
using Results = Microsoft.AspNetCore.Http.Results;

// The handlers write local DateTime.Now values, which the timestamp columns store as given.
AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var services = builder.Services;
var config = builder.Configuration;

services.AddApplication(config);
services.AddUsers();
services.AddEventCentres();
services.AddEvents();
// One context per request scope; ILanvolioContext, the repository and the services below all
// receive it.
services.AddDbContext<MainDbContext>(o => o.UseNpgsql(config.GetConnectionString("Default")));
services.AddScoped<ILanvolioContext>(p => p.GetRequiredService<MainDbContext>());
services.AddScoped(typeof(IUnitOfWork<>), typeof(UnitOfWork<>));
services.AddScoped<Lanvolio.Locations.Repository.Repository.IRepository, Lanvolio.Locations.Repository.Repository.Repository>();
// Registered once under its own type and then resolved for each interface, so all three share one
// instance per request.
services.AddScoped<LocationQueryService>();
services.AddScoped<ILocationQueryService>(p => p.GetRequiredService<LocationQueryService>());
services.AddScoped<IStateQueryService>(p => p.GetRequiredService<LocationQueryService>());
services.AddScoped<ILocalGovernmentQueryService>(p => p.GetRequiredService<LocationQueryService>());
services.AddHttpContextAccessor();
// This is the only IPaymentProvider registered, and the factory picks providers by Name, so
// "paystack" lookups work only if its Name is "paystack".
services.AddScoped<IPaymentProvider, Lanvolio.Stubs.CheckoutPaymentProvider>();
services.AddScoped<IPaymentProviderFactory, PaymentProviderFactory>();
services.AddScoped<IPaymentService, PaymentService>();
services.AddScoped<IPaymentChannelService, PaymentChannelService>();
services.AddScoped<ISessionService, SessionService>();
services.AddScoped<IPaymentViewService, PaymentViewService>();
services.AddScoped<IAppConfigurationService, AppConfigurationService>();
services.AddScoped<IEventService, EventService>();
services.AddScoped<ICurrentUserProvider, CurrentUserProvider>();
services.Configure<AppConfig>(config.GetSection("AppConfig"));
// IgnoreCycles writes null where an object would repeat an ancestor, so back-navigations such as
// State.Country serialize without error.
services.ConfigureHttpJsonOptions(o => o.SerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles);
// Tokens are checked for an HMAC signature keyed by the UTF-8 bytes of Jwt:Key, and for lifetime;
// a missing key throws when the options are first built.
services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(o =>
    o.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config["Jwt:Key"]!))
    });
services.AddAuthorization();

var app = builder.Build();
// EnsureCreated builds the schema and seed rows only when the database has no tables; it never
// alters an existing schema.
using (var scope = app.Services.CreateScope())
    scope.ServiceProvider.GetRequiredService<MainDbContext>().Database.EnsureCreated();

app.UseAuthentication();
app.UseAuthorization();

// Maps each concrete, non-generic type that implements IBaseRequest to its simple name,
// case-insensitively; two request types sharing a name make ToDictionary throw at startup.
var requestTypes = Assembly.GetExecutingAssembly().GetTypes()
    .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetInterfaces().Any(i => i == typeof(IBaseRequest)))
    .ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);

app.MapPost("/api/{name}", async (string name, HttpContext http, IMediator mediator, IOptions<JsonOptions> json) =>
{
    // Unknown names answer 404 before the body is read; a name differing only in case still
    // matches.
    if (!requestTypes.TryGetValue(name, out var type)) return Results.NotFound();
    var options = json.Value.SerializerOptions;
    var files = type.GetProperties().Where(p => p.PropertyType == typeof(IFormFile)).ToList();
    object request;
    if (files.Count > 0 && http.Request.HasFormContentType)
    {
        // Form fields become JSON values by property name: JSON text as it is, anything else as a string.
        var form = await http.Request.ReadFormAsync();
        var body = new JsonObject();
        foreach (var (key, values) in form)
            body[key] = values.Count > 1
                ? new JsonArray(values.Select(v => (JsonNode)JsonValue.Create(v)).ToArray())
                : ParseField(values.ToString());
        request = body.Deserialize(type, options)!;
        // Files are attached after deserializing, since JSON cannot carry them; each property
        // takes the form file named like the property.
        foreach (var file in files) file.SetValue(request, form.Files[file.Name]);
    }
    else
        request = await http.Request.ReadFromJsonAsync(type, options) ?? Activator.CreateInstance(type)!;

    // Set before Send so that HandlerBase can reach this request's scoped services.
    HandlerBase.Services.Value = http.RequestServices;
    // Any other exception escapes the endpoint, and the host answers 500.
    try
    {
        var result = await mediator.Send(request);
        // A result that implements the app's IResult sets the status; anything else, null
        // included, answers 200.
        var status = (result as Lanvolio.Utility.DTO.Results.IResult)?.StatusCode ?? 200;
        return Results.Json(result, options, statusCode: status);
    }
    catch (LanvolioException e)
    {
        return Results.Json(Result.Failed(e.Message, e.StatusCode), options, statusCode: e.StatusCode);
    }
    catch (Ardalis.GuardClauses.NotFoundException e)
    {
        return Results.Json(Result.Failed(e.Message, 404), options, statusCode: 404);
    }
    catch (ValidationException e)
    {
        // FluentValidation failures answer 400 with every rule's message in one result.
        return Results.Json(Result.Failed<object>(e.Errors.Select(f => f.ErrorMessage)), options, statusCode: 400);
    }

    // Text that parses as JSON stays that JSON, e.g. "[1,2]" stays an array; anything else, like
    // "hello", becomes a JSON string.
    static JsonNode ParseField(string text)
    {
        try { return JsonNode.Parse(text); }
        catch (JsonException) { return JsonValue.Create(text); }
    }
});

app.Run();

public partial class Program;
