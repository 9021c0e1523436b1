/*
 * Registers command classes with dependency injection. It scans this assembly for concrete types
 * whose class chain reaches AsyncCommand or any closed AsyncCommand<T>, and adds each one as a
 * scoped service.
 */
using Spectre.Console.Cli;

namespace Shared.Rcl;

using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddCommands(this IServiceCollection services)
    {
        // Find all concrete async command types in this assembly
        var commandTypes = typeof(ServiceCollectionExtensions).Assembly
            .GetTypes()
            .Where(t => t is { IsAbstract: false, IsInterface: false } &&
                        IsAsyncCommand(t));

        foreach (var type in commandTypes)
        {
            // Each type is registered as itself, so it must be requested by its concrete type.
            services.AddScoped(type);
        }

        return services;
    }

    private static bool IsAsyncCommand(Type type)
    {
        while (true)
        {
            // For class X : AsyncCommand<S>, X fails both checks, the loop moves to its base
            // AsyncCommand<S>, and this test returns true.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(AsyncCommand<>))
            {
                return true;
            }

            if (type == typeof(AsyncCommand))
            {
                return true;
            }

            // Reaching object, whose BaseType is null, ends the walk with false.
            if (type.BaseType == null)
            {
                return false;
            }

            type = type.BaseType;
        }
    }
}
