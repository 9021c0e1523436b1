using Spectre.Console.Cli;

namespace Shared.Rcl;

/// <summary>
/// Hands Spectre.Console.Cli the already-built service provider, so type registration requests from
/// the app are ignored.
/// </summary>
public sealed class TypeRegistrar(IServiceProvider provider) : ITypeRegistrar
{
    private readonly IServiceProvider _provider = provider;

    /// <summary>
    /// Registration is ignored: the provider is fixed, so types must be added before it is built.
    /// </summary>
    public void Register(Type service, Type implementation)
    {
        // No-op, because DI is built externally
    }

    public void RegisterInstance(Type service, object implementation)
    {
        // No-op, because DI is built externally
    }

    public void RegisterLazy(Type service, Func<object> factory)
    {
        // No-op, because DI is built externally
    }

    public ITypeResolver Build()
    {
        return new TypeResolver(_provider);
    }
}

/// <summary>
/// Resolves command and settings types from the provider; a type that was never registered resolves
/// to null.
/// </summary>
public sealed class TypeResolver(IServiceProvider provider) : ITypeResolver
{
    private readonly IServiceProvider _provider = provider;

    public object? Resolve(Type? type)
    {
        return type == null ? null : _provider.GetService(type);
    }
}
