using Autodesk.Http.DevPortal;

namespace Autodesk.Gateway.Client.Feature
{
    /// <summary>
    /// Creates feature flag clients, bare or through the OAuth1 and OAuth2 registrations.
    /// </summary>
    public interface IFeatureFlagsClientFactory : IClientFactoryPattern<IFeatureFlagsClient>, IOAuth2ClientFactoryPattern<IFeatureFlagsClient>
    {
    }
}
