/*
 * Request that adds a project id to the ForgeBasedRequest fields.
 */
namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class ProjectBasedRequest : ForgeBasedRequest
    {
        public string ProjectId { get; set; }
    }
}
