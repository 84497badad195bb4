/*
 * Posts and queries jobs through an injected reflected REST client, with each route declared by
 * its attribute and filled from request properties. All three calls use the client's default
 * marshallers, and both post calls return PostJobResponse.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Gateway.Client.Entities;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Jobs
{
    public class JobsClient : IJobsClient
    {
        private readonly IReflectedRestClient _client;

        public JobsClient(IReflectedRestClient client)
        {
            Check.IsNotNull(client, nameof(client));

            this._client = client;
        }

        [HttpPost(PathTemplate = @"v1/jobs")]
        public Task<PostJobResponse> PostJobAsync(PostJobRequest request, CancellationToken token)
        {
            return _client.SendAsync<PostJobResponse>(request, token);
        }

        /// <summary>
        /// The request's PublishType picks the last path segment; otherwise the call matches
        /// PostJobAsync.
        /// </summary>
        [HttpPost(PathTemplate = @"v1/jobs/{PublishType}")]
        public Task<PostJobResponse> PostJobByPublishTypeAsync(PostJobByPublishTypeRequest request,
            CancellationToken token)
        {
            return _client.SendAsync<PostJobResponse>(request, token);
        }

        /// <summary>
        /// Lookup goes by query string: projectId, lineageUrn and jobId come from the request's
        /// matching properties.
        /// </summary>
        [HttpGet(PathTemplate = @"v1/jobs", QueryTemplate = "projectId={ProjectId}&lineageUrn={LineageUrn}&jobId={JobId}")]
        public Task<GetJobResponse> GetJobAsync(GetJobRequest request, CancellationToken token)
        {
            return _client.SendAsync<GetJobResponse>(request, token);
        }
    }
}
