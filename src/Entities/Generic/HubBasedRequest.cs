/*
 * Request carrying a hub identifier, the base for project-scoped hub requests.
 */
namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class HubBasedRequest: ForgeBasedRequest
    {
        public string HubId { get; set; }
    }
}
