/*
 * Registers the application layer with the container: the MediatR handlers found in this assembly,
 * ValidationBehaviour as an open generic step around each request, and the FluentValidation
 * validators from the same assembly.
 */
using System.Reflection;
using FluentValidation;
using Lanvolio.Utility.Behaviours;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Application;

public static class DependencyInjection
{
    public static IServiceCollection AddApplication(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddMediatR(cfg =>
        {
            cfg.RegisterServicesFromAssembly(Assembly.GetExecutingAssembly());

            // Adding the necessary behaviours
            cfg.AddOpenBehavior(typeof(ValidationBehaviour<,>));
        });

        // Validating all the commands in the executing assembly.
        services.AddValidatorsFromAssembly(Assembly.GetExecutingAssembly());


        return services;
    }
}
