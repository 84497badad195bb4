/*
 * Options type for two-legged analytics clients, adding nothing to TwoLeggedOptions.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Analytics
{
    public class AnalyticsTwoLeggedOptions : TwoLeggedOptions
    {
    }
}
