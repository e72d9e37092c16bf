// Stand-in for the ServiceRegister library, which no package registry serves: only what the search module uses.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace ServiceRegister;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers every [SingletonService] class of the module's assembly as one singleton,
    /// resolved as itself and as each interface it implements.
    /// </summary>
    public static IServiceCollection RegisterModule<TModule>(this IServiceCollection services) where TModule : IModule
    {
        foreach (var type in typeof(TModule).Assembly.GetTypes().Where(t => t.GetCustomAttribute<SingletonServiceAttribute>() != null))
        {
            services.AddSingleton(type);
            foreach (var serviceType in type.GetInterfaces())
                services.AddSingleton(serviceType, provider => provider.GetRequiredService(type));
        }
        return services;
    }
}
