/*
 * Request sending free-form analytics as a string-keyed dictionary in its MarshalTarget property.
 */
using System.Collections.Generic;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Entities
{
    public class PostAnalyticsRequest : RestRequest
    {
        [MarshalTarget]
        public Dictionary<string, object> AnalyticsData { get; set; }
    }
}
