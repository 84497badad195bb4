/*
 * Request naming a job by its identifier, together with the project and lineage URN it belongs to.
 */
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetJobRequest: RestRequest
    {
        public string LineageUrn { get; set; }
        public string ProjectId { get; set; }
        public string JobId { get; set; }
    }
}
