/*
 * Response holding the returned jobs as a JSON:API document of Job records.
 */
using System.Collections.Generic;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetJobResponse: RestResponse
    {
        [MarshalTarget]
        public DocumentRoot<IEnumerable<Job>> Jobs { get; set; }

    }
}
