using Autodesk.Http.DevPortal;

namespace Autodesk.Gateway.Client.Management
{
    /// <summary>
    /// Creates management clients, bare or through the OAuth1 and OAuth2 registrations.
    /// </summary>
    public interface IManagementClientFactory : IClientFactoryPattern<IManagementClient>, IOAuth2ClientFactoryPattern<IManagementClient>
    {
    }
}
