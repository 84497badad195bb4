/*
 * Hub-scoped project listing request with optional paging; setting PageParams copies its size and
 * cursor into PageSize and PageCursor, which callers cannot set directly.
 */
using Autodesk.Gateway.Client.Entities.Generic;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetProjectsRequest: HubBasedRequest
    {
        public int? PageSize { get; private set; }
        public string PageCursor { get; private set; }

        public PageParams PageParams
        {
            set
            {
                PageSize = value.Size;
                PageCursor = value.Cursor;
            }
        }
    }
}
