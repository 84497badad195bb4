/*
 * Builds data management clients: each CreateBare wraps a new reflected REST client in a
 * ForgeDmClient. That client's request marshaller serializes with JSON:API settings, and its
 * default response marshaller is the Gateway JSON:API one.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using JsonApiSerializer;

namespace Autodesk.Gateway.Client.Forge
{
    public class ForgeDmClientFactory : OAuth2ClientFactoryBase<IForgeDmClient>, IForgeDmClientFactory
    {
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public ForgeDmClientFactory(IJsonSerializationSettingsProvider serialization,
            IReflectedRestClientFactory reflectedRestClientFactory,
            IServiceProvider serviceProvider)
            : base(serviceProvider, true)
        {
            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));

            this._reflectedRestClientFactory = reflectedRestClientFactory;
        }

        public override IForgeDmClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // Each delegate call creates fresh JsonApiSerializerSettings, so unlike
            // FeatureFlagsClientFactory no settings instance is shared between marshallers or
            // clients.
            var client = _reflectedRestClientFactory.Create(
                builder,
                options,
                () => new ReflectedJsonRequestMarshaller(new JsonApiSerializerSettings()),
                () => new GatewayJsonApiResponseMarshaller(
                    new JsonApiSerializerSettings()));

            return new ForgeDmClient(client);
        }
    }
}
