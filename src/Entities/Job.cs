/*
 * Job record with its identifier, status text, project and lineage URN, as held by the job
 * responses.
 */
using Autodesk.Gateway.Client.Jobs;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities
{
    public class Job
    {
        public string LineageUrn { get; set; }
        public string ProjectId { get; set; }
        public string Status { get; set; }
        public string Id { get; set; }
    }
}
