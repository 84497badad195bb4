/*
 * Folder-based request asking how a folder relates to the plans folder.
 */
using Autodesk.Gateway.Client.Entities.Generic;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetRelationToPlansFolderRequest: FolderBasedRequest
    {
    }
}
