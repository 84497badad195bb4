// Stand-in for Autodesk.Http (the maker's own package, not available here): response caching stage.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Caching
{
    /// <summary>
    /// Gives the cache key of a call; an empty key means the call is not cached.
    /// </summary>
    public interface IRestRequestKeyGenerator
    {
        string GenerateKey(IRestClientContext context);
    }

    /// <summary>
    /// Answers a repeated non-empty key with the stored successful response, without a call.
    /// </summary>
    public class RestClientCachingHandler : RestClientPipelineDelegatingHandler
    {
        private readonly IRestRequestKeyGenerator _keyGenerator;
        private readonly ConcurrentDictionary<string, StoredResponse> _cache = new ConcurrentDictionary<string, StoredResponse>();

        public RestClientCachingHandler(IRestRequestKeyGenerator keyGenerator)
        {
            Check.IsNotNull(keyGenerator, nameof(keyGenerator));

            _keyGenerator = keyGenerator;
        }

        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            string key = _keyGenerator.GenerateKey(context);
            if (string.IsNullOrEmpty(key))
            {
                await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
                return;
            }

            if (_cache.TryGetValue(key, out StoredResponse stored))
            {
                context.ResponseContext.HttpResponse = stored.ToResponse(context.RequestContext.HttpRequest);
                return;
            }

            await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
            HttpResponseMessage response = context.ResponseContext.HttpResponse;
            _cache[key] = new StoredResponse(
                response.StatusCode,
                await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false),
                response.Content.Headers.ContentType);
        }

        private record StoredResponse(HttpStatusCode Status, byte[] Content, MediaTypeHeaderValue ContentType)
        {
            public HttpResponseMessage ToResponse(HttpRequestMessage request)
            {
                var content = new ByteArrayContent(Content);
                content.Headers.ContentType = ContentType;
                return new HttpResponseMessage(Status) { Content = content, RequestMessage = request };
            }
        }
    }
}
