using Autodesk.Http.DevPortal;

namespace Autodesk.Gateway.Client.Jobs
{
    /// <summary>
    /// Creates jobs clients, bare or through the OAuth1 and OAuth2 registrations.
    /// </summary>
    public interface IJobsClientFactory : IClientFactoryPattern<IJobsClient>, IOAuth2ClientFactoryPattern<IJobsClient>
    {
    }
}
