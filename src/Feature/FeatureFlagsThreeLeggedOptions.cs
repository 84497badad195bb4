/*
 * Empty ThreeLeggedOptions subclass giving feature flag clients their own options type.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Feature
{
    public class FeatureFlagsThreeLeggedOptions : ThreeLeggedOptions
    {
    }
}
