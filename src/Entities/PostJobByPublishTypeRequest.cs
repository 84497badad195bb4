/*
 * Job-creation request that also selects a publish type.
 */
using Autodesk.Gateway.Client.Jobs;
using Autodesk.Http;

namespace Autodesk.Gateway.Client.Entities
{
    public class PostJobByPublishTypeRequest: PostJobRequest
    {
        public PublishType PublishType { get; set; }
    }
}
