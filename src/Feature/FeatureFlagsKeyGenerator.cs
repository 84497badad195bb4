/*
 * Builds the cache key for feature flag requests from user, test kind, flag name and default; any
 * other request gets an empty string.
 */
using Autodesk.Http;
using Autodesk.Http.Caching;
using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Feature
{
    public class FeatureFlagsKeyGenerator : IRestRequestKeyGenerator
    {
        public string GenerateKey(IRestClientContext context)
        {
            if (!(context.RequestContext.Request is GetFeatureFlagRequest request))
            {
                return string.Empty;
            }

            string testKindKey = request.LdTestingKindId ?? "no-kind";

            // Example: no user, no kind, flag beta and default true give
            // GetFeatureFlagRequest-global-no-kind-beta-True; a null default leaves the key ending
            // in a dash.
            return $"GetFeatureFlagRequest-{request.UserId ?? "global"}-{testKindKey}-{request.FeatureFlagName}-{request.DefaultResult}";
        }
    }
}
