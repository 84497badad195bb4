using Autodesk.Http.DevPortal;

namespace Autodesk.Gateway.Client.Notification
{
    /// <summary>
    /// Creates notification clients, bare or through the OAuth1 and OAuth2 registrations.
    /// </summary>
    public interface INotificationClientFactory : IClientFactoryPattern<INotificationClient>, IOAuth2ClientFactoryPattern<INotificationClient>
    {
    }
}
