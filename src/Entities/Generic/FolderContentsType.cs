/*
 * Kinds of folder contents: Folders is zero and the default, Items is one and Unknown is two.
 */
namespace Autodesk.Gateway.Client.Entities.Generic
{
    public enum FolderContentsType
    {
        Folders = 0,
        Items,
        Unknown
    }
}
