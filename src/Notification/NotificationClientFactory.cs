/*
 * Builds notification clients for dependency injection. The constructor reads JSON serializer
 * settings from the provider once, and those settings are used only to serialize requests. For
 * responses, CreateBare plugs in GatewayJsonApiResponseMarshaller with fresh default
 * JsonApiSerializerSettings, so both JSON:API and plain JSON replies are read. The reflected
 * client is then wrapped in a new NotificationClient. The base class receives the service provider
 * and the flag true.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using JsonApiSerializer;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Notification
{
    public class NotificationClientFactory : OAuth2ClientFactoryBase<INotificationClient>, INotificationClientFactory
    {
        private readonly JsonSerializerSettings _serialization;
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public NotificationClientFactory(IJsonSerializationSettingsProvider serialization,
            IReflectedRestClientFactory reflectedRestClientFactory, IServiceProvider serviceProvider) : base(serviceProvider, true)
        {

            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));
            // This settings object feeds only the request marshaller; the response side does not
            // use it.
            _serialization = serialization.CreateSerializerSettings();
            _reflectedRestClientFactory = reflectedRestClientFactory;
        }

        public override INotificationClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // Each call of the response delegate builds a new marshaller with a new default
            // settings object.
            IReflectedRestClient reflectedClient = _reflectedRestClientFactory.Create(builder, options,
                () => new ReflectedJsonRequestMarshaller(_serialization),
                () => new GatewayJsonApiResponseMarshaller(new JsonApiSerializerSettings()));

            return new NotificationClient(reflectedClient);
        }
    }
}
