/*
 * Job-creation request whose body is a JSON:API document of PostJobAttributes, which name the job,
 * its project and its lineage URN.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class PostJobRequest: RestRequest
    {
        [MarshalTarget]
        public DocumentRoot<PostJobAttributes> Document { get; set; }
    }

    public class PostJobAttributes
    {
        public string Id { get; set; }
        public string ProjectId { get; set; }
        public string LineageUrn { get; set; }
    }
}
