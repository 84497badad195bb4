/*
 * Empty BareOptions subclass giving the feature flag client its own options type.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Feature
{
    public class FeatureFlagsBareOptions : BareOptions
    {
    }
}
