/*
 * Options type for three-legged analytics clients, adding nothing to ThreeLeggedOptions.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Analytics
{
    public class AnalyticsThreeLeggedOptions : ThreeLeggedOptions
    {
    }
}
