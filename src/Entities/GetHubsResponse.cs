/*
 * Response whose MarshalTarget property holds the hubs as a JSON:API document of Hub records.
 */
using System.Collections.Generic;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetHubsResponse: RestResponse
    {
        [MarshalTarget]
        public DocumentRoot<IEnumerable<Hub>> Hubs { get; set; }
    }
}
