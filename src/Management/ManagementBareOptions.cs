/*
 * Adds nothing to BareOptions, but as a distinct type it gets its own IOptions entry.
 */
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Management
{
    public class ManagementBareOptions : BareOptions
    { }
}
