/*
 * Wraps one folder-listing entry; Type tells whether Item or Folder is the one that is set.
 */
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class FolderContents
    {
        public Item Item { get; set; }
        public Folder Folder { get; set; }
        public FolderContentsType Type { get; set; }
    }
}
