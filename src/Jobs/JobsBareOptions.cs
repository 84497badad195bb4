/*
 * Empty BareOptions subclass giving jobs clients their own options type.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Jobs
{
    public class JobsBareOptions : BareOptions
    {
    }
}
