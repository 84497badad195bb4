/*
 * Empty request type for listing hubs.
 */
using Autodesk.Http;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetHubsRequest: RestRequest
    {
    }
}
