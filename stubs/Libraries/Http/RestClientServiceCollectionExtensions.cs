// Stand-in for Autodesk.Http (the maker's own package, not available here): transport registration.
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Autodesk.Http
{
    /// <summary>
    /// Registers what the client factories are made from.
    /// </summary>
    public static class RestClientServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the reflected client factory and the JSON settings provider once, and options.
        /// </summary>
        public static IServiceCollection AddRestClient(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            services.AddOptions();
            services.TryAddSingleton<IReflectedRestClientFactory, ReflectedRestClientFactory>();
            services.TryAddSingleton<IJsonSerializationSettingsProvider, JsonSerializationSettingsProvider>();
            return services;
        }
    }
}
