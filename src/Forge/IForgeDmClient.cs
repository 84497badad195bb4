/*
 * Data management contract covering hubs, projects, items, folders, permissions and plans-folder
 * relations. Each method is one async request and response call that takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Forge
{
    public interface IForgeDmClient
    {
        Task<GetHubsResponse> GetHubsAsync(GetHubsRequest request, CancellationToken token);

        Task<GetProjectsResponse> GetProjectsAsync(GetProjectsRequest request, CancellationToken token);

        Task<GetItemResponse> GetItemAsync(GetItemRequest request, CancellationToken token);

        /// <summary>
        /// Looking up an item from a version request reuses GetItemResponse, so both item lookups
        /// return the same response type.
        /// </summary>
        Task<GetItemResponse> GetVersionItemAsync(GetVersionItemRequest request, CancellationToken token);

        Task<GetTopFoldersResponse> GetTopFoldersAsync(GetTopFoldersRequest request, CancellationToken token);

        Task<GetFolderContentsResponse> GetFolderContentsAsync(GetFolderContentsRequest request, CancellationToken token);
        
        Task<CheckPermissionResponse> CheckPermissionsAsync(CheckPermissionRequest request, CancellationToken token);

        Task<GetRelationToPlansFolderResponse> GetRelationToPlansFolderAsync(GetRelationToPlansFolderRequest request, CancellationToken token);
    }
}
