/*
 * Folder-contents request with optional paging; assigning a PageParams copies its size and cursor
 * into the read-only PageSize and PageCursor.
 */
using Autodesk.Gateway.Client.Entities.Generic;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetFolderContentsRequest : FolderBasedRequest
    {
        public int? PageSize { get; private set; }
        public string PageCursor { get; private set; }
        /// <summary>
        /// Write-only: a first page sets a size with an empty cursor, and a later page sets a
        /// cursor with a null size.
        /// </summary>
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
