/*
 * Project-scoped request that also names a folder by URN.
 */
using Autodesk.Extensions;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class FolderBasedRequest: ProjectBasedRequest
    {
        public Urn FolderUrn { get; set; }
    }
}
