/*
 * Empty BareOptions subclass giving data management clients their own options type.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Forge
{
    public class ForgeDmBareOptions : BareOptions
    {
    }
}
