/*
 * Contract for creating a project in one async call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Gateway.Client.Management
{
    public interface IManagementClient
    {
        Task<CreateProjectResponse> CreateProjectAsync(CreateProjectRequest request, CancellationToken token);
    }
}
