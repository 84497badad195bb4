/*
 * Feature flag lookup: FeatureFlagName and DefaultResult fill FeatureFlagsClient's path and query,
 * while UserId and LdTestingKindId travel as the named headers.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetFeatureFlagRequest : RestRequest
    {
        public string FeatureFlagName { get; set; }

        public bool? DefaultResult { get; set; }

        [MarshalHeader(HeaderName = "x-ads-ctx-user")]
        public string UserId { get; set; }

        [MarshalHeader(HeaderName = "x-ads-ctx-test-kind-id")]
        public string LdTestingKindId { get; set; }
    }
}
