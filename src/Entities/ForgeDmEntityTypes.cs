/*
 * JSON:API entity type strings; Commands is the fixed Type every CheckPermissionAttributes sends.
 */
namespace Autodesk.Gateway.Client.Entities
{
    public static class ForgeDmEntityTypes
    {
        public static readonly string Commands = "commands";
        public static readonly string Folders = "folders";
        public static readonly string Items = "items";
    }
}
