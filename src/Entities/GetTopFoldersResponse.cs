/*
 * Response whose MarshalTarget property holds the top folders as a plain Folder list.
 */
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using System.Collections.Generic;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetTopFoldersResponse : RestResponse
    {
        [MarshalTarget]
        public IEnumerable<Folder> Folders { get; set; }
    }
}
