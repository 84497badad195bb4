/*
 * Contract for fetching one feature flag in a single async request and response call.
 */
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Feature
{
    public interface IFeatureFlagsClient
    {
        Task<GetFeatureFlagResponse> GetFeatureFlagAsync(GetFeatureFlagRequest request, CancellationToken token);
    }
}
