/*
 * Empty response type returned for an analytics post.
 */
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities
{
    public class PostAnalyticsResponse : RestResponse
    {
    }
}
