using Autodesk.Http.DevPortal;

namespace Autodesk.Gateway.Client.Analytics
{
    /// <summary>
    /// Creates analytics clients, bare or through the OAuth1 and OAuth2 registrations.
    /// </summary>
    public interface IAnalyticsClientFactory : IClientFactoryPattern<IAnalyticsClient>, IOAuth2ClientFactoryPattern<IAnalyticsClient>
    {
    }
}
