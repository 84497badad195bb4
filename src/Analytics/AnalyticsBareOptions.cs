/*
 * Options type for bare analytics clients, adding nothing to BareOptions.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Analytics
{
    public class AnalyticsBareOptions : BareOptions
    {
    }
}
