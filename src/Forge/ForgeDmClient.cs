/*
 * Exposes data management endpoints as typed async calls over an injected reflected REST client;
 * each method's verb, path and query come from its attribute and are filled from request
 * properties. Hubs, projects, top folders and permission checks use the client's default
 * marshallers. Item, version item and folder contents replies are decoded by a
 * GatewayJsonApiResponseMarshaller with a FolderContentsConverter, and the plans folder relation
 * by a ReflectedJsonResponseMarshaller. The request marshaller is never replaced.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Gateway.Client.Entities;
using Autodesk.Gateway.Client.Entities.Marshal;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Forge
{
    public class ForgeDmClient : IForgeDmClient
    {
        private readonly IReflectedRestClient _client;

        public ForgeDmClient(IReflectedRestClient client)
        {
            Check.IsNotNull(client, nameof(client));

            this._client = client;
        }

        [HttpGet(PathTemplate = @"dm/v1/hubs")]
        public Task<GetHubsResponse> GetHubsAsync(GetHubsRequest request, CancellationToken token)
        {
            return _client.SendAsync<GetHubsResponse>(request, token);
        }

        /// <summary>
        /// %5B and %5D are percent-encoded square brackets, so the query reads
        /// page[size]={PageSize}&amp;page[cursor]={PageCursor}.
        /// </summary>
        [HttpGet(
            PathTemplate = @"dm/v1/hubs/{HubId}/projects",
            QueryTemplate = "page%5Bsize%5D={PageSize}&page%5Bcursor%5D={PageCursor}")]
        public Task<GetProjectsResponse> GetProjectsAsync(GetProjectsRequest request, CancellationToken token)
        {
            return _client.SendAsync<GetProjectsResponse>(request, token);
        }

        [HttpGet(
            PathTemplate = @"dm/v1/projects/{ProjectId}/items/{ItemId}",
            QueryTemplate = "includePathInProject={IncludePathInProject}")]
        public Task<GetItemResponse> GetItemAsync(GetItemRequest request, CancellationToken token)
        {
            // A new marshaller and settings are built on each call so the FolderContentsConverter
            // takes part in decoding; the default response marshaller from ForgeDmClientFactory
            // has no converter.
            return _client.SendAsync<GetItemResponse>(
                request,
                _client.RequestMarshaller,
                new GatewayJsonApiResponseMarshaller(
                    new JsonApiSerializer.JsonApiSerializerSettings(new FolderContentsConverter())),
                token);
        }

        /// <summary>
        /// Decodes the same way as GetItemAsync, so an item reached through one of its versions
        /// yields the same response type.
        /// </summary>
        [HttpGet(PathTemplate = @"dm/v1/projects/{ProjectId}/versions/{EncodedVersionId}/item")]
        public Task<GetItemResponse> GetVersionItemAsync(GetVersionItemRequest request, CancellationToken token)
        {
            return _client.SendAsync<GetItemResponse>(
                request,
                _client.RequestMarshaller,
                new GatewayJsonApiResponseMarshaller(
                    new JsonApiSerializer.JsonApiSerializerSettings(new FolderContentsConverter())),
                token);
        }

        [HttpGet(PathTemplate = @"dm/v1/hubs/{HubId}/projects/{ProjectId}/topFolders",
            QueryTemplate = "projectFilesOnly={ProjectFilesOnly}")]
        public Task<GetTopFoldersResponse> GetTopFoldersAsync(GetTopFoldersRequest request, CancellationToken token)
        {
            return _client.SendAsync<GetTopFoldersResponse>(request, token);
        }

        /// <summary>
        /// Pages like GetProjectsAsync and decodes with the FolderContentsConverter, the same setup
        /// as the item calls.
        /// </summary>
        [HttpGet(
            PathTemplate = @"dm/v1/projects/{ProjectId}/folders/{FolderUrn}/contents",
            QueryTemplate = "page%5Bsize%5D={PageSize}&page%5Bcursor%5D={PageCursor}")]
        public Task<GetFolderContentsResponse> GetFolderContentsAsync(GetFolderContentsRequest request,
            CancellationToken token)
        {
            return _client.SendAsync<GetFolderContentsResponse>(
                request,
                _client.RequestMarshaller,
                new GatewayJsonApiResponseMarshaller(
                    new JsonApiSerializer.JsonApiSerializerSettings(new FolderContentsConverter())),
                token);
        }

        /// <summary>
        /// POSTs the request's Document as a JSON:API command with the default marshallers; the
        /// result arrives in the response's PermissionsData.
        /// </summary>
        [HttpPost(PathTemplate = @"dm/v1/projects/{ProjectId}/commands")]
        public Task<CheckPermissionResponse> CheckPermissionsAsync(CheckPermissionRequest request,
            CancellationToken token)
        {
            return _client.SendAsync<CheckPermissionResponse>(request, token);
        }

        [HttpGet(PathTemplate =
            @"dm/v1/projects/{ProjectId}/folders/{FolderUrn}/relationToPlansFolder")]
        public Task<GetRelationToPlansFolderResponse> GetRelationToPlansFolderAsync(
            GetRelationToPlansFolderRequest request,
            CancellationToken token)
        {
            // Uses a plain ReflectedJsonResponseMarshaller with JSON:API settings instead of the
            // Gateway JSON:API marshaller the other calls use.
            return _client.SendAsync<GetRelationToPlansFolderResponse>(
                request,
                _client.RequestMarshaller,
                new ReflectedJsonResponseMarshaller(new JsonApiSerializer.JsonApiSerializerSettings()),
                token);
        }
    }
}
