/*
 * Queries the notification service's channel endpoints through a reflected REST client. Each
 * method carries an HttpGet attribute with path and, where needed, query templates. The brace
 * placeholders in those templates match property names on the request types. The method bodies
 * only forward the request and cancellation token to SendAsync, so a route is changed in the
 * attribute, not in the body.
 */
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Notification.Requests;
using Autodesk.Http.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Gateway.Client.Notification
{
    public class NotificationClient : INotificationClient
    {
        private readonly IReflectedRestClient _client;

        public NotificationClient(IReflectedRestClient client)
        {
            Check.IsNotNull(client, nameof(client));
            _client = client;
        }

        /// <summary>
        /// Legacy route: ModelId fills the path and SkipChannelCreation fills the query, for
        /// example channel/v1/{ModelId}?skipChannelCreation=true.
        /// </summary>
        [HttpGet(
            PathTemplate = "channel/v1/{ModelId}",
            QueryTemplate = "skipChannelCreation={SkipChannelCreation}"
        )]
        public Task<GetChannelResponse> GetChannelAsync(
                GetChannelRequest request,
                CancellationToken cancellationToken)
        {
            return _client.SendAsync<GetChannelResponse>(request, cancellationToken);
        }

        /// <summary>
        /// Adds ProjectId before ModelId and VersionUrn to the query. GetChannelRequestV2 inherits
        /// ModelId and SkipChannelCreation, so every placeholder has a matching property.
        /// </summary>
        [HttpGet(
            PathTemplate = "channel/v1/{ProjectId}/{ModelId}",
            QueryTemplate = "versionUrn={VersionUrn}&skipChannelCreation={SkipChannelCreation}"
        )]
        public Task<GetChannelResponse> GetChannelV2Async(
                GetChannelRequestV2 request,
                CancellationToken cancellationToken)
        {
            return _client.SendAsync<GetChannelResponse>(request, cancellationToken);
        }

        /// <summary>
        /// GetChannelConfigurationRequest has no properties, so this template has no placeholders.
        /// </summary>
        [HttpGet(PathTemplate = "channel/v1/config")]
        public Task<GetChannelConfigurationResponse> GetChannelConfigurationAsync(
            GetChannelConfigurationRequest request,
            CancellationToken cancellationToken)
        {
            return _client.SendAsync<GetChannelConfigurationResponse>(request, cancellationToken);
        }
    }
}
