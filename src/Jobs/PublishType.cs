/*
 * Two publish modes, and WithLinks is the default zero value.
 */
namespace Autodesk.Gateway.Client.Jobs
{
    public enum PublishType
    {
        WithLinks,
        WithoutLinks
    }
}
