/*
 * Response reporting whether a queried feature flag is enabled.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetFeatureFlagResponse: RestResponse
    {
        public bool IsEnabled { get; set; }
    }
}
