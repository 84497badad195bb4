// Stand-in for Autodesk.Http (the maker's own package, not available here): the state of one call in the pipeline.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http
{
    /// <summary>
    /// One call as the pipeline stages see it.
    /// </summary>
    public interface IRestClientContext
    {
        RequestContext RequestContext { get; }

        ResponseContext ResponseContext { get; }
    }

    /// <summary>
    /// The request object of the call and the HTTP request made from it.
    /// </summary>
    public class RequestContext
    {
        public RestRequest Request { get; set; }

        public HttpRequestMessage HttpRequest { get; set; }
    }

    /// <summary>
    /// The HTTP response, null until one came.
    /// </summary>
    public class ResponseContext
    {
        public HttpResponseMessage HttpResponse { get; set; }
    }

    /// <summary>
    /// Runs the stages in order, then the send; a stage shared by several clients finds its next
    /// stage here rather than in itself.
    /// </summary>
    internal class RestClientContext : IRestClientContext
    {
        private readonly IReadOnlyList<RestClientPipelineDelegatingHandler> _stages;
        private readonly Func<HttpRequestMessage> _createHttpRequest;
        private readonly Func<RestClientContext, CancellationToken, Task> _send;

        public RestClientContext(
            RestRequest request,
            Func<HttpRequestMessage> createHttpRequest,
            IReadOnlyList<RestClientPipelineDelegatingHandler> stages,
            Func<RestClientContext, CancellationToken, Task> send)
        {
            _stages = stages;
            _createHttpRequest = createHttpRequest;
            _send = send;
            RequestContext = new RequestContext { Request = request, HttpRequest = createHttpRequest() };
        }

        public RequestContext RequestContext { get; }

        public ResponseContext ResponseContext { get; } = new ResponseContext();

        /// <summary>
        /// The index of the next stage to run.
        /// </summary>
        public int Position { get; private set; }

        public Task NextAsync(CancellationToken cancellationToken)
        {
            return Position < _stages.Count
                ? _stages[Position++].InvokeAsync(this, cancellationToken)
                : _send(this, cancellationToken);
        }

        /// <summary>
        /// Goes back to a stage for another try, with a fresh copy of the HTTP request.
        /// </summary>
        public void Restart(int position)
        {
            Position = position;
            RequestContext.HttpRequest = _createHttpRequest();
            ResponseContext.HttpResponse = null;
        }
    }
}
