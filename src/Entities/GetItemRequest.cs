/*
 * Project-scoped request for one item by URN, optionally asking for its path in the project.
 */
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Entities.Generic;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetItemRequest: ProjectBasedRequest
    {
        public Urn ItemId { get; set; }
        public bool? IncludePathInProject { get; set; }
    }
}
