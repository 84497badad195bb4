/*
 * Notification contract for channel lookups and channel configuration. The first method stays,
 * marked obsolete, next to its V2 replacement.
 */
using Autodesk.Gateway.Client.Notification.Requests;

using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Gateway.Client.Notification
{
    public interface INotificationClient
    {
        /// <summary>
        /// Callers of GetChannelAsync get an obsolete warning at build time, and both channel
        /// methods return GetChannelResponse.
        /// </summary>
        [System.Obsolete("This method is used by older Revit. Please use GetChannelRequestV2 instead.")]
        Task<GetChannelResponse> GetChannelAsync(GetChannelRequest request, CancellationToken cancellationToken);

        Task<GetChannelResponse> GetChannelV2Async(GetChannelRequestV2 request, CancellationToken cancellationToken);

        Task<GetChannelConfigurationResponse> GetChannelConfigurationAsync(GetChannelConfigurationRequest request, CancellationToken cancellationToken);
    }
}
