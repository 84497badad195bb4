/*
 * Extension type string that CheckPermissionExtension always sends as its Type.
 */
namespace Autodesk.Gateway.Client.Entities
{
    public static class ForgeDmTypes
    {
        public static readonly string CommandsCheckPermission = "commands:autodesk.core:CheckPermission";
    }
}
