/*
 * Builds feature flag clients. The constructor turns the injected serialization provider into a
 * single JsonSerializerSettings instance. Each CreateBare call then gives a new reflected REST
 * client JSON request and response marshallers over that shared settings object and wraps it in a
 * FeatureFlagsClient.
 */
using System;
using Autodesk.Gateway.Client.Shared;
using Newtonsoft.Json;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Feature
{
    public class FeatureFlagsClientFactory : OAuth2ClientFactoryBase<IFeatureFlagsClient>, IFeatureFlagsClientFactory
    {
        private readonly JsonSerializerSettings _serialization;
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public FeatureFlagsClientFactory(IJsonSerializationSettingsProvider serialization,
            IReflectedRestClientFactory reflectedRestClientFactory,
            IServiceProvider serviceProvider)
            : base(serviceProvider, true)
        {
            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));

            // Created once here, so every marshaller from every client this factory builds shares
            // the same settings instance.
            _serialization = serialization.CreateSerializerSettings();
            this._reflectedRestClientFactory = reflectedRestClientFactory;
        }

        public override IFeatureFlagsClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // Marshallers are passed as delegates, so each invocation yields a new marshaller
            // while the settings stay shared.
            IReflectedRestClient client = _reflectedRestClientFactory.Create(
                builder,
                options,
                () => new ReflectedJsonRequestMarshaller(_serialization),
                () => new ReflectedJsonResponseMarshaller(_serialization));

            return new FeatureFlagsClient(client);
        }
    }
}
