using Autodesk.Http.DevPortal;

namespace Autodesk.Gateway.Client.Forge
{
    /// <summary>
    /// Creates data management clients, bare or through the OAuth1 and OAuth2 registrations.
    /// </summary>
    public interface IForgeDmClientFactory : IClientFactoryPattern<IForgeDmClient>, IOAuth2ClientFactoryPattern<IForgeDmClient>
    {
    }
}
