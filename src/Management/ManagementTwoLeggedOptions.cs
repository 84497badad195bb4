using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Management
{
    /// <summary>
    /// Management subtype of TwoLeggedOptions with no extra members, giving it a separate options
    /// entry.
    /// </summary>
    public class ManagementTwoLeggedOptions : TwoLeggedOptions
    { }
}
