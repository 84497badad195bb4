/*
 * Deserializes response bodies sent as either JSON:API or plain JSON. It reuses the reflected JSON
 * response marshaller and only widens the content-type test. NotificationClientFactory builds it
 * with default JsonApiSerializerSettings.
 */
using System.Net.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client
{
    /// <summary>
    /// Deserializes responses whose Content-Type is either JSON:API or plain JSON.
    /// </summary>
    public class GatewayJsonApiResponseMarshaller : ReflectedJsonResponseMarshaller
    {
        public GatewayJsonApiResponseMarshaller(JsonApiSerializerSettings settings)
        : base(settings)
        { }
        /// <summary>
        /// Compares only the media type, so a charset parameter doesn't matter. The match is exact
        /// and case-sensitive. A null response, content, header set or content type gives false.
        /// </summary>
        protected override bool CanDeserialize(HttpResponseMessage response)
        {
            return (response?.Content?.Headers?.ContentType?.MediaType == "application/vnd.api+json") ||
                (response?.Content?.Headers?.ContentType?.MediaType == "application/json");
        }
    }
}
