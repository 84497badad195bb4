/*
 * Hub-based request narrowed to one project by its identifier.
 */
namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class HubProjectBasedRequest : HubBasedRequest
    {
        public string ProjectId { get; set; }
    }
}
