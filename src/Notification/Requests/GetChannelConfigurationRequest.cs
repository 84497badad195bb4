/*
 * Empty request for GetChannelConfigurationAsync; its route needs no values.
 */
using Autodesk.Http;

namespace Autodesk.Gateway.Client.Notification.Requests
{
    public class GetChannelConfigurationRequest : RestRequest
    {
    }
}
