/*
 * Sends analytics posts through an injected reflected REST client and returns its typed response,
 * with the HttpPost attribute on the method carrying the "analytics" route.
 */
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Extensions;
using Autodesk.Http.Reflection;
using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Analytics
{
    public class AnalyticsClient : IAnalyticsClient
    {
        private readonly IReflectedRestClient _client;

        public AnalyticsClient(IReflectedRestClient client)
        {
            Check.IsNotNull(client, nameof(client));

            _client = client;
        }

        [HttpPost(PathTemplate = "analytics")]
        public Task<PostAnalyticsResponse> PostAnalyticsAsync(PostAnalyticsRequest request, CancellationToken token)
        {
            // Only the request and token go to SendAsync, and the call names no path or verb of
            // its own.
            return _client.SendAsync<PostAnalyticsResponse>(request, token);
        }
    }
}
