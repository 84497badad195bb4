/*
 * Sends feature flag lookups through an injected reflected REST client. The HttpGet attribute
 * supplies the path and query templates, whose placeholders are filled from the request's
 * properties.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Gateway.Client.Entities;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Feature
{
    public class FeatureFlagsClient : IFeatureFlagsClient
    {
        private readonly IReflectedRestClient _client;

        public FeatureFlagsClient(IReflectedRestClient client)
        {
            // Fails fast on a null client rather than on the first call.
            Check.IsNotNull(client, nameof(client));

            this._client = client;
        }

        [HttpGet(PathTemplate = @"featureflags/{FeatureFlagName}", QueryTemplate = "defaultResult={DefaultResult}")]
        public Task<GetFeatureFlagResponse> GetFeatureFlagAsync(GetFeatureFlagRequest request, CancellationToken token)
        {
            return _client.SendAsync<GetFeatureFlagResponse>(request, token);
        }
    }
}
