/*
 * Calls the management service through a reflected REST client. The HttpPost attribute carries the
 * route, and the method only forwards the request and token to SendAsync.
 */
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Reflection;
using System.Threading;

namespace Autodesk.Gateway.Client.Management
{
    public class ManagementClient : IManagementClient
    {
        private readonly IReflectedRestClient _client;

        public ManagementClient(IReflectedRestClient client)
        {
            // Rejects a null client at construction rather than on first call.
            Check.IsNotNull(client, nameof(client));
            _client = client;
        }

        
        [HttpPost(PathTemplate = "management/projects")]
        public Task<CreateProjectResponse> CreateProjectAsync(
            CreateProjectRequest request, CancellationToken token)
        {
            return _client.SendAsync<CreateProjectResponse>(request, token);
        }
    }
}
