// Stand-in for Autodesk.Http (the maker's own package, not available here): the handler pipeline.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;

namespace Autodesk.Http.Pipeline
{
    /// <summary>
    /// The ordered stages every call of a client passes through before it is sent.
    /// </summary>
    public interface IRestClientPipelineBuilder
    {
        IReadOnlyList<RestClientPipelineDelegatingHandler> Handlers { get; }
    }

    /// <summary>
    /// Collects the caller's handlers, first added runs first; one builder may serve several
    /// clients.
    /// </summary>
    public class RestClientPipelineBuilder : IRestClientPipelineBuilder
    {
        private readonly List<RestClientPipelineDelegatingHandler> _handlers = new List<RestClientPipelineDelegatingHandler>();

        public IReadOnlyList<RestClientPipelineDelegatingHandler> Handlers => _handlers;

        public RestClientPipelineBuilder Add(RestClientPipelineDelegatingHandler handler)
        {
            Check.IsNotNull(handler, nameof(handler));

            _handlers.Add(handler);
            return this;
        }
    }

    /// <summary>
    /// One pipeline stage; the base passes the call on to the next stage, the last one sends it.
    /// </summary>
    public class RestClientPipelineDelegatingHandler
    {
        public virtual Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            Check.IsNotNull(context, nameof(context));

            return ((RestClientContext)context).NextAsync(cancellationToken);
        }
    }
}
