/*
 * Registers the Users module's services, and its logging helpers.
 */
using Lanvolio.Stubs;
using Lanvolio.Users.Application.Contracts.Repository.Users;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Users.Application.Services;
using Lanvolio.Users.Contracts.Database;
using Lanvolio.Users.Data;
using Lanvolio.Users.Services;
using Lanvolio.Utility;
using Lanvolio.Utility.Services.Abstractions.Caching;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Users.Extensions;

public static class UsersServiceCollectionExtensions
{
    /// <summary>
    /// All registrations are scoped except the cache invalidation service. IApplicationDbContext
    /// resolves to the scope's MainDbContext, so both names share one instance per request.
    /// IEmailService and ISenderService are separate registrations of OutboxSender, so each gets
    /// its own instance within a scope.
    /// </summary>
    public static IServiceCollection AddUsers(this IServiceCollection services) => services
        .AddScoped<IApplicationDbContext>(sp => sp.GetRequiredService<MainDbContext>())
        .AddScoped<IAuthenticationService, AuthenticationService>()
        .AddScoped<ITokenService, TokenService>()
        .AddScoped<IUserService, UserService>()
        .AddScoped<IUserRepository, UserRepository>()
        .AddScoped<IPersonaRepository, PersonaRepository>()
        .AddScoped<IAccountService, AccountService>()
        .AddScoped<IUnitOfWork, UnitOfWork>()
        .AddScoped<IEmailService, OutboxSender>()
        .AddScoped<ISenderService, OutboxSender>()
        .AddSingleton<ICacheInvalidationService, CacheInvalidationService>()
        .AddMemoryCache()
        .AddAutoMapper(cfg =>
        {
            // AutoMapper copies matching names, namely UserId, FollowerId and DateFollowed; the
            // follower row's Id is dropped.
            cfg.CreateMap<Models.Entities.UserFollower, Models.DTO.FollowUserResponseDto>();
            // Copies Id, Name, Description and ImageUrl; status, filters and members are not
            // mapped.
            cfg.CreateMap<Models.Entities.Crew, DTO.CrewDto>();
        });
}
