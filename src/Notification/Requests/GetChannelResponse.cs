/*
 * Channel lookup reply adding ChannelId and Id to the JsonApiResponse base.
 */
using Autodesk.Http.JsonApi;

namespace Autodesk.Gateway.Client.Notification.Requests
{
    public class GetChannelResponse : JsonApiResponse
    {
        public string ChannelId { get; set; }

        public string Id { get; set; }
    }
}
