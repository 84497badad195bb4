/*
 * Builds management clients for dependency injection. The constructor reads JSON serializer
 * settings from the provider once. CreateBare then wraps the given pipeline builder and
 * RestClientOptions in a reflected REST client. Its request and response marshallers both use
 * those settings, and the result goes into a new ManagementClient. The base class receives the
 * service provider and the flag true.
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

namespace Autodesk.Gateway.Client.Management
{
    public class ManagementClientFactory : OAuth2ClientFactoryBase<IManagementClient>, IManagementClientFactory
    {
        private readonly JsonSerializerSettings _serialization;
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public ManagementClientFactory(IJsonSerializationSettingsProvider serialization,
        IReflectedRestClientFactory reflectedRestClientFactory, IServiceProvider serviceProvider) : base(serviceProvider, true)
        {

            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));
            // Settings are created once here, so every client this factory builds shares the same
            // settings object.
            _serialization = serialization.CreateSerializerSettings();
            _reflectedRestClientFactory = reflectedRestClientFactory;
        }

        public override IManagementClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // Marshallers are passed as delegates, not instances. Unlike the notification factory,
            // responses use the plain reflected JSON marshaller with the same settings as
            // requests.
            IReflectedRestClient reflectedClient = _reflectedRestClientFactory.Create(builder, options,
                () => new ReflectedJsonRequestMarshaller(_serialization),
                () => new ReflectedJsonResponseMarshaller(_serialization));

            return new ManagementClient(reflectedClient);
        }
    }
}
