/*
 * Contract for submitting jobs and reading a job back by request.
 */
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Gateway.Client.Entities;

namespace Autodesk.Gateway.Client.Jobs
{
    public interface IJobsClient
    {
        Task<PostJobResponse> PostJobAsync(PostJobRequest request, CancellationToken token);

        /// <summary>
        /// A second submit path keyed by publish type, which returns the same PostJobResponse as
        /// PostJobAsync.
        /// </summary>
        Task<PostJobResponse> PostJobByPublishTypeAsync(PostJobByPublishTypeRequest request, CancellationToken token);

        Task<GetJobResponse> GetJobAsync(GetJobRequest request, CancellationToken token);
    }
}
