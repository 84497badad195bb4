/*
 * Response giving a folder identifier and whether that folder is the plans folder or lies beneath
 * it.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;
using Newtonsoft.Json.Linq;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetRelationToPlansFolderResponse: RestResponse
    {
        public string FolderId { get; set; }

        public bool IsPlansFolderOrDescendantOf { get; set; }
    }
}
