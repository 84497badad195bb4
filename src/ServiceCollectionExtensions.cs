using System;
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Analytics;
using Autodesk.Gateway.Client.Forge;
using Autodesk.Gateway.Client.Notification;
using Autodesk.Gateway.Client.Management;
using Autodesk.Gateway.Client.Shared;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Gateway.Client.Feature;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Http.Pipeline;

namespace Autodesk.Gateway.Client
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Initialize the needed services and client factory for the provided clients implemented through OAuth1 authentication.
        /// </summary>
        /// <typeparam name="TClientType"> This is the type of client that you would like to initialize e.g. <see cref="IManagementClient"/></typeparam>
        /// <typeparam name="TClientFactoryConcrete"> The concrete implementation of a client factory to be created. </typeparam>
        /// <param name="services">Instance of your DI container.</param>
        /// <returns> Instance of your DI container with added clients needed.</returns>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth1ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks> 
        public static IServiceCollection AddOAuth1ClientFactory<TClientType, TClientFactoryConcrete>(this IServiceCollection services)
            where TClientType : class
            where TClientFactoryConcrete : class, IClientFactoryPattern<TClientType>
        {
            // Every registration below goes through TryAddSingleton, so the first factory
            // registered for a client type wins and later calls leave it unchanged.
            Check.IsNotNull(services, nameof(services));
            services.AddRestClient();
            // TryAdd keeps an earlier registration, so calling both AddManagement and
            // AddOAuth2Management registers each factory interface once under its own service
            // type.
            services.TryAddSingleton<IClientFactoryPattern<TClientType>, TClientFactoryConcrete>();
            return services;
        }

        /// <summary>
        /// Initialize the needed services and client factory for the provided clients implemented through OAuth2 authentication.
        /// </summary>
        /// <param name="services">Instance of your DI container.</param>
        /// <typeparam name="TClientType"> This is the type of client that you would like to initialize e.g. <see cref="IManagementClient"/></typeparam>
        /// <typeparam name="TClientFactoryConcrete"> The concrete implementation of a client factory to be created. </typeparam>
        /// <returns> Instance of your DI container with added clients needed.</returns>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth2ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>         
        public static IServiceCollection AddOAuth2ClientFactory<TClientType, TClientFactoryConcrete>(this IServiceCollection services)
            where TClientType : class
            where TClientFactoryConcrete : class, IOAuth2ClientFactoryPattern<TClientType>
        {
            Check.IsNotNull(services, nameof(services));
            services.AddRestClient();
            // The OAuth2 factory is registered under its own interface, so the OAuth2 configure
            // methods below can only resolve a factory added through this method.
            services.TryAddSingleton<IOAuth2ClientFactoryPattern<TClientType>, TClientFactoryConcrete>();
            return services;
        }

        /// <summary>
        /// Initialize the appropriate HTTP client using the <see cref="IClientFactoryPattern{TClientType}"/> and dependency injection per http client setup found in the appsettings file for the HTTPClient type.
        /// Authentication is set to OAuth1
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth1ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureBareOptions<TClientType, TOptionType>(this IServiceCollection services)
            where TClientType : class
            where TOptionType : BareOptions, new()
        {
            // The client is built lazily on first resolve, so missing RestClientOptions or Builder
            // throws at resolution time, not at registration.
            return services.AddSingleton<TClientType>(sp =>
                {
                    TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;
                    Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                    Check.IsNotNull(options.Builder, nameof(options.Builder));
                    return sp.GetRequiredService<IClientFactoryPattern<TClientType>>().CreateBare(options.RestClientOptions, options.Builder);

                });
        }

        /// <summary>
        /// Initialize the appropriate HTTP client using the <see cref="IClientFactoryPattern{TClientType}"/> and dependency injection per http client setup found in the appsettings file for the HTTPClient type.
        /// Authentication is set to OAuth2
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth2ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureBareOAuth2Options<TClientType, TOptionType>(this IServiceCollection services)
            where TClientType : class
            where TOptionType : BareOptions, new()
        {
            return services.AddSingleton<TClientType>(sp =>
            {
                TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;
                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                Check.IsNotNull(options.Builder, nameof(options.Builder));
                // The OAuth2 factory is cast to the OAuth1 pattern to reach CreateBare; this
                // throws InvalidCastException if the registered factory does not implement both
                // interfaces.
                return ((IClientFactoryPattern<TClientType>) sp.GetRequiredService<IOAuth2ClientFactoryPattern<TClientType>>()).CreateBare(options.RestClientOptions, options.Builder);
            });
        }

        /// <summary>
        /// Initialize the appropriate HTTP client with <see cref="ClientDefaultsOptions"/> that you provide. This method is for OAuth1 with a token and token secret.
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth1ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureOAuth1TwoLeggedClient<TClientType, TOptionType>(this IServiceCollection services)
            where TClientType : class
            where TOptionType : TwoLeggedOptions, new()
        {
            Check.IsNotNull(services, nameof(services));

            // The options lambda runs when the client is first resolved, after configuration has
            // been bound into IOptions.
            return services.AddOAuth1ClientWithDefaults<TClientType, IClientFactoryPattern<TClientType>>(sp =>
            {
                TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;
                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));

                // Retry is enabled only when Retries is positive; zero or negative turns retries
                // off and leaves the default count unused.
                ClientDefaultsOptions clientDefaultOptions = ClientDefaultsOptions.GetDefaultOptions(typeof(TClientType).Name,
                    options.CircuitBreaker, options.Retries > 0, options.RetryAfter);

                // With retries enabled, the configured count replaces the default, e.g. Retries =
                // 5 gives five retries.
                if (options.Retries > 0)
                {
                    clientDefaultOptions.Retry.Retries = options.Retries;
                }

                // The same RestClientOptions instance from IOptions is handed over, so changes
                // made to it later are seen by this client.
                clientDefaultOptions.RestClientOptions = options.RestClientOptions;
                return clientDefaultOptions;
            });
        }

        /// <summary>
        /// Initialize the appropriate HTTP client with <see cref="ClientDefaultsOptions"/> that you provide. This method is for OAuth2 with credentials needed to request a client token to be applied in the request.
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth2ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureOAuth2TwoLeggedClient<TClientType, TOptionType>(this IServiceCollection services)
            where TClientType : class
            where TOptionType : TwoLeggedOptions, new()
        {
            Check.IsNotNull(services, nameof(services));
            return services.AddOAuth2ClientWithDefaults<TClientType, IOAuth2ClientFactoryPattern<TClientType>>(sp =>
            {
                TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;
                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));

                ClientDefaultsOptions clientDefaultOptions = ClientDefaultsOptions.GetDefaultOptions(typeof(TClientType).Name,
                    options.CircuitBreaker, options.Retries > 0, options.RetryAfter);

                if (options.Retries > 0)
                {
                    clientDefaultOptions.Retry.Retries = options.Retries;
                }

                clientDefaultOptions.RestClientOptions = options.RestClientOptions;
                // OAuth2Options may be null here; it is passed through without a check.
                clientDefaultOptions.OAuth2Options = options.OAuth2Options;
                return clientDefaultOptions;
            });
        }

        /// <summary>
        /// Initialize the appropriate HTTP client with <see cref="ClientDefaultsOptions"/> that you provide. This method is for OAuth1 to add the appropriate credentials to the request for a 3-Legged token.
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth1ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureOAuth1ThreeLeggedClient<TClientType, TOptionType>(this IServiceCollection services)
            where TClientType : class
            where TOptionType : ThreeLeggedOptions, new()
        {
            Check.IsNotNull(services, nameof(services));
            return services.AddOAuth1ClientWithDefaults<TClientType, IClientFactoryPattern<TClientType>>(sp =>
            {
                TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;

                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                // Authorization must exist because the credentials are written onto it below.
                Check.IsNotNull(options.RestClientOptions.Authorization, nameof(options.RestClientOptions.Authorization));
                Check.IsNotNull(options.Credentials, nameof(options.Credentials));
                Check.IsNotNull(options.Credentials.Token, nameof(options.Credentials.Token));

                ClientDefaultsOptions clientDefaultOptions = ClientDefaultsOptions.GetDefaultOptions(typeof(TClientType).Name,
                    options.CircuitBreaker, options.Retries > 0, options.RetryAfter);

                if (options.Retries > 0)
                {
                    clientDefaultOptions.Retry.Retries = options.Retries;
                }

                // This writes into the options object that IOptions caches, so the credentials
                // stay attached to that shared instance.
                options.RestClientOptions.Authorization.Credentials = options.Credentials;
                clientDefaultOptions.RestClientOptions = options.RestClientOptions;
                return clientDefaultOptions;
            });
        }

        /// <summary>
        /// Initialize the appropriate HTTP client with <see cref="ClientDefaultsOptions"/> that you provide. This method is for OAuth2 to add the appropriate signing for requests for 3-Legged token.
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth2ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureOAuth2ThreeLeggedClient<TClientType, TOptionType>(this IServiceCollection services, Func<TOptionType, IRestRequestSigner> signer)
            where TClientType : class
            where TOptionType : ThreeLeggedOptions, new()
        {
            Check.IsNotNull(services, nameof(services));
            return services.AddOAuth2ClientWithDefaults<TClientType, IOAuth2ClientFactoryPattern<TClientType>>(sp =>
            {
                TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;

                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                Check.IsNotNull(options.RestClientOptions.Authorization, nameof(options.RestClientOptions.Authorization));

                ClientDefaultsOptions clientDefaultOptions = ClientDefaultsOptions.GetDefaultOptions(typeof(TClientType).Name,
                    options.CircuitBreaker, options.Retries > 0, options.RetryAfter);

                if (options.Retries > 0)
                {
                    clientDefaultOptions.Retry.Retries = options.Retries;
                }

                // The signer is invoked once, when the client is created, not once per request. A
                // null signer throws NullReferenceException here, unlike the OAuth1 variant, which
                // checks it first.
                options.RestClientOptions.Authorization.CustomSigner = signer.Invoke(options);
                clientDefaultOptions.RestClientOptions = options.RestClientOptions;
                return clientDefaultOptions;
            });
        }

        /// <summary>
        /// Initialize the appropriate HTTP client with <see cref="ClientDefaultsOptions"/> that you provide. This method is for OAuth1 to add the appropriate credentials to the request for a 3-Legged token.
        /// </summary>
        /// <remarks>Please use <see cref="ClientServiceCollectionExtensions.AddOAuth1ClientWithDefaults{TClientType, TClientFactory}(IServiceCollection, Func{IServiceProvider, ClientDefaultsOptions})"/> instead.</remarks>
        public static IServiceCollection ConfigureOAuth1ThreeLeggedClient<TClientType, TOptionType>(this IServiceCollection services, Func<TOptionType, IRestRequestSigner> signer)
            where TClientType : class
            where TOptionType : ThreeLeggedOptions, new()
        {
            Check.IsNotNull(services, nameof(services));

            return services.AddOAuth1ClientWithDefaults<TClientType, IClientFactoryPattern<TClientType>>(sp =>
            {
                TOptionType options = sp.GetRequiredService<IOptions<TOptionType>>().Value;

                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                Check.IsNotNull(options.RestClientOptions.Authorization, nameof(options.RestClientOptions.Authorization));
                // The signer is checked inside the factory lambda, so a null signer only fails
                // when the client is first resolved.
                Check.IsNotNull(signer, nameof(signer));

                ClientDefaultsOptions clientDefaultOptions = ClientDefaultsOptions.GetDefaultOptions(typeof(TClientType).Name,
                    options.CircuitBreaker, options.Retries > 0, options.RetryAfter);

                if (options.Retries > 0)
                {
                    clientDefaultOptions.Retry.Retries = options.Retries;
                }

                // Setting CustomSigner on the shared Authorization object affects every client
                // built from these options.
                options.RestClientOptions.Authorization.CustomSigner = signer.Invoke(options);
                clientDefaultOptions.RestClientOptions = options.RestClientOptions;

                return clientDefaultOptions;
            });

        }

        /// <summary>
        /// Adds an Autodesk Feature Flags client service to the service collection backed by OAuth1.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IFeatureFlagsClient"/> using one legged authentication.</returns>
        public static IServiceCollection AddFeatureFlags(this IServiceCollection services)
        {
            // Both the OAuth1 and OAuth2 registrations use the same concrete factory type, under
            // different service interfaces.
            return services.AddOAuth1ClientFactory<IFeatureFlagsClient, FeatureFlagsClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk Feature Flags client service to the service collection backed by OAuth2.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IFeatureFlagsClient"/> using 2-Legged authentication.</returns>
        public static IServiceCollection AddOAuth2FeatureFlags(this IServiceCollection services)
        {
            return services.AddOAuth2ClientFactory<IFeatureFlagsClient, FeatureFlagsClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk microAnalytics client service to the service collection backed by OAuth1.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IAnalyticsClient"/> using one legged authentication.</returns>
        public static IServiceCollection AddAnalytics(this IServiceCollection services)
        {
            return services.AddOAuth1ClientFactory<IAnalyticsClient, AnalyticsClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk microAnalytics client service to the service collection backed by OAuth2.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IAnalyticsClient"/> using 2-Legged authentication.</returns>
        public static IServiceCollection AddOAuth2Analytics(this IServiceCollection services)
        {
            return services.AddOAuth2ClientFactory<IAnalyticsClient, AnalyticsClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk Cloud Management client service to the service collection backed by OAuth1.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IManagementClient"/> using one legged authentication.</returns>
        public static IServiceCollection AddManagement(this IServiceCollection services)
        {
            return services.AddOAuth1ClientFactory<IManagementClient, ManagementClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk Cloud Management client service to the service collection backed by OAuth2.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IManagementClient"/> using 2-Legged authentication.</returns>
        public static IServiceCollection AddOAuth2Management(this IServiceCollection services)
        {
            return services.AddOAuth2ClientFactory<IManagementClient, ManagementClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk Forge Data Management client service to the service collection.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="IForgeDmClient"/>.</returns>
        public static IServiceCollection AddForge(this IServiceCollection services)
        {
            // Forge has only an OAuth1 registration.
            return services.AddOAuth1ClientFactory<IForgeDmClient, ForgeDmClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk Cloud Notification client service to the service collection backed by OAuth1.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="INotificationClient"/> using one legged authentication.</returns>
        public static IServiceCollection AddNotification(this IServiceCollection services)
        {
            return services.AddOAuth1ClientFactory<INotificationClient, NotificationClientFactory>();
        }

        /// <summary>
        /// Adds an Autodesk Cloud Notification client service to the service collection backed by OAuth2.
        /// </summary>
        /// <param name="services">Instance of your serviceCollection</param>
        /// <returns>Instance of your service collection with a registration for a <see cref="INotificationClient"/> using 2-Legged authentication.</returns>
        public static IServiceCollection AddOAuth2Notification(this IServiceCollection services)
        {
            return services.AddOAuth2ClientFactory<INotificationClient, NotificationClientFactory>();
        }
    }
}
