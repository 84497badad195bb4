/*
 * Action names as static readonly strings, read at run time rather than compiled into callers as
 * const would be.
 */
namespace Autodesk.Gateway.Client.Entities
{
    public static class ForgeDmActions
    {
        public static readonly string Create = "create";
        public static readonly string UpdateMetaData = "updateMetaData";
        public static readonly string View = "view";
    }
}
