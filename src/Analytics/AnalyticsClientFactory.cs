/*
 * Builds analytics clients on top of the OAuth2 factory base. CreateBare asks the reflected REST
 * client factory for a client, using the supplied pipeline builder and options together with JSON
 * request and response marshallers, then wraps that client in AnalyticsClient. Serializer settings
 * are made once in the constructor and reused for every client this factory creates.
 */
using System;

using Newtonsoft.Json;

using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Analytics
{
    public class AnalyticsClientFactory
        : OAuth2ClientFactoryBase<IAnalyticsClient>, IAnalyticsClientFactory
    {
        private readonly JsonSerializerSettings _serialization;
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public AnalyticsClientFactory(
            IJsonSerializationSettingsProvider serialization,
            IReflectedRestClientFactory reflectedRestClientFactory,
            IServiceProvider serviceProvider)
            : base(serviceProvider, true)
        {
            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));

            // The settings are created here once, so every marshaller built later receives this
            // same settings object.
            _serialization = serialization.CreateSerializerSettings();
            _reflectedRestClientFactory = reflectedRestClientFactory;
        }

        public override IAnalyticsClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // Marshallers are passed as delegates, so each time a delegate is invoked it builds a
            // new marshaller around the shared settings.
            var asyncReflectedClient = _reflectedRestClientFactory.Create(
                builder,
                options,
                () => new ReflectedJsonRequestMarshaller(_serialization),
                () => new ReflectedJsonResponseMarshaller(_serialization));

            return new AnalyticsClient(asyncReflectedClient);
        }
    }
}
