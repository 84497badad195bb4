using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Notification
{
    /// <summary>
    /// Notification subtype of ThreeLeggedOptions with no extra members, giving it a separate
    /// options entry.
    /// </summary>
    public class NotificationThreeLeggedOptions : ThreeLeggedOptions
    { }
}
