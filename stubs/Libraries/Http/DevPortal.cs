// Stand-in for Autodesk.Http (the maker's own package, not available here): client factory patterns and
// registration with default retries and circuit breaker.
using System;
using Autodesk.Extensions;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Pipeline;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Http.DevPortal
{
    /// <summary>
    /// Makes a client over the given options and pipeline.
    /// </summary>
    public interface IClientFactoryPattern<TClient>
    {
        TClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder);
    }

    /// <summary>
    /// Makes a client over the given options and pipeline, with OAuth2 options.
    /// </summary>
    public interface IOAuth2ClientFactoryPattern<TClient>
    {
        TClient CreateOAuth2(RestClientOptions options, PipelineOptions oauth2Options, IRestClientPipelineBuilder builder);
    }

    /// <summary>
    /// Base of the client factories: an OAuth2 client is made as a bare one, since sign-in is not
    /// rebuilt and the OAuth2 options are only passed through.
    /// </summary>
    public abstract class OAuth2ClientFactoryBase<TClient> : IClientFactoryPattern<TClient>, IOAuth2ClientFactoryPattern<TClient>
    {
        /// <param name="serviceProvider">The container the factory was resolved from.</param>
        /// <param name="useOAuth2">Kept as given; with no sign-in there is nothing for it to switch.</param>
        protected OAuth2ClientFactoryBase(IServiceProvider serviceProvider, bool useOAuth2)
        {
            Check.IsNotNull(serviceProvider, nameof(serviceProvider));
        }

        public abstract TClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder);

        public virtual TClient CreateOAuth2(RestClientOptions options, PipelineOptions oauth2Options, IRestClientPipelineBuilder builder)
        {
            return CreateBare(options, builder);
        }
    }

    /// <summary>
    /// Retry settings: how many more tries a failed call gets.
    /// </summary>
    public class RetryOptions
    {
        public int Retries { get; set; } = 3;
    }

    /// <summary>
    /// The defaults a client is registered with: retries, circuit breaker and its options.
    /// </summary>
    public class ClientDefaultsOptions
    {
        public string ClientName { get; set; }

        public CircuitBreakerConfig CircuitBreaker { get; set; }

        /// <summary>
        /// Null when retry is off.
        /// </summary>
        public RetryOptions Retry { get; set; }

        public bool RetryAfter { get; set; }

        public RestClientOptions RestClientOptions { get; set; }

        public PipelineOptions OAuth2Options { get; set; }

        public static ClientDefaultsOptions GetDefaultOptions(
            string clientName, CircuitBreakerConfig circuitBreaker, bool retryEnabled, bool retryAfter)
        {
            return new ClientDefaultsOptions
            {
                ClientName = clientName,
                CircuitBreaker = circuitBreaker,
                Retry = retryEnabled ? new RetryOptions() : null,
                RetryAfter = retryAfter
            };
        }
    }

    /// <summary>
    /// Registers a client made on first resolve by its registered factory, over a pipeline that
    /// applies the defaults.
    /// </summary>
    public static class ClientServiceCollectionExtensions
    {
        public static IServiceCollection AddOAuth1ClientWithDefaults<TClient, TFactory>(
            this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> defaults)
            where TClient : class
            where TFactory : IClientFactoryPattern<TClient>
        {
            return services.AddClientWithDefaults(defaults, (sp, options, builder) =>
                sp.GetRequiredService<TFactory>().CreateBare(options.RestClientOptions, builder));
        }

        public static IServiceCollection AddOAuth2ClientWithDefaults<TClient, TFactory>(
            this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> defaults)
            where TClient : class
            where TFactory : IOAuth2ClientFactoryPattern<TClient>
        {
            return services.AddClientWithDefaults(defaults, (sp, options, builder) =>
                sp.GetRequiredService<TFactory>().CreateOAuth2(options.RestClientOptions, options.OAuth2Options, builder));
        }

        private static IServiceCollection AddClientWithDefaults<TClient>(
            this IServiceCollection services,
            Func<IServiceProvider, ClientDefaultsOptions> defaults,
            Func<IServiceProvider, ClientDefaultsOptions, IRestClientPipelineBuilder, TClient> create)
            where TClient : class
        {
            Check.IsNotNull(services, nameof(services));
            Check.IsNotNull(defaults, nameof(defaults));

            return services.AddSingleton(sp =>
            {
                ClientDefaultsOptions options = defaults(sp);
                Check.IsNotNull(options, nameof(options));

                return create(sp, options, new RestClientPipelineBuilder().Add(new ResilienceHandler(options)));
            });
        }
    }
}
