/*
 * Empty RestRequest subtype that hub-based requests build on.
 */
using Autodesk.Http;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class ForgeBasedRequest: RestRequest
    {
    }
}
