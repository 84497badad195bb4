/*
 * Response holding the jobs returned by a job post as a JSON:API document of Job records.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;
using Newtonsoft.Json.Linq;

namespace Autodesk.Gateway.Client.Entities
{
    public class PostJobResponse : RestResponse
    {
        [MarshalTarget]
        public DocumentRoot<IEnumerable<Job>> Jobs { get; set; }
    }
}
