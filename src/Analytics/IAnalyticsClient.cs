/*
 * Contract for posting analytics as one async call, implemented by AnalyticsClient.
 */
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Analytics
{
    public interface IAnalyticsClient
    {
        Task<PostAnalyticsResponse> PostAnalyticsAsync(PostAnalyticsRequest request, CancellationToken token);
    }
}
