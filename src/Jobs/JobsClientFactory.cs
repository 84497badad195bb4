/*
 * Builds jobs clients the same way ForgeDmClientFactory builds data management clients. Each
 * CreateBare creates a reflected REST client with a JSON:API request marshaller and a Gateway
 * JSON:API response marshaller, then wraps it in a JobsClient.
 */
using System;
using Newtonsoft.Json;
using Autodesk.Gateway.Client.Shared;
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using JsonApiSerializer;

namespace Autodesk.Gateway.Client.Jobs
{
    public class JobsClientFactory : OAuth2ClientFactoryBase<IJobsClient>, IJobsClientFactory
    {
        private readonly IReflectedRestClientFactory _reflectedRestClientFactory;

        public JobsClientFactory(IJsonSerializationSettingsProvider serialization,
            IReflectedRestClientFactory reflectedRestClientFactory,
            IServiceProvider serviceProvider)
            : base(serviceProvider, true)
        {
            Check.IsNotNull(serialization, nameof(serialization));
            Check.IsNotNull(reflectedRestClientFactory, nameof(reflectedRestClientFactory));

            this._reflectedRestClientFactory = reflectedRestClientFactory;
        }

        public override IJobsClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            // Fresh JsonApiSerializerSettings come from each delegate call, so the marshallers
            // share no settings state.
            var client = _reflectedRestClientFactory.Create(
                builder,
                options,
                () => new ReflectedJsonRequestMarshaller(new JsonApiSerializerSettings()),
                () => new GatewayJsonApiResponseMarshaller(
                    new JsonApiSerializerSettings()));

            return new JobsClient(client);
        }
    }
}
