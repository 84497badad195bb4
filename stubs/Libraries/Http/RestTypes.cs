// Stand-in for Autodesk.Http (the maker's own package, not available here): requests, responses and client options.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Http
{
    /// <summary>
    /// Base of every request; its properties fill the route templates, headers and body.
    /// </summary>
    public class RestRequest
    {
    }

    /// <summary>
    /// Base of every response; the response marshaller fills it from the HTTP answer.
    /// </summary>
    public class RestResponse
    {
    }

    /// <summary>
    /// Where a client sends its calls and how it signs them.
    /// </summary>
    public class RestClientOptions
    {
        /// <summary>
        /// The service's base address; route paths are relative to it.
        /// </summary>
        public Uri BaseAddress { get; set; }

        /// <summary>
        /// Null until the caller sets it.
        /// </summary>
        public RestClientAuthorization Authorization { get; set; }
    }

    /// <summary>
    /// How outgoing requests are signed: the custom signer when set, else the credentials' token.
    /// </summary>
    public class RestClientAuthorization
    {
        public Credentials Credentials { get; set; }

        public IRestRequestSigner CustomSigner { get; set; }
    }

    /// <summary>
    /// A token sent in the Authorization header; sign-in itself is not rebuilt.
    /// </summary>
    public class Credentials
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// Signs each outgoing request before it is sent.
    /// </summary>
    public interface IRestRequestSigner
    {
        Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }

    /// <summary>
    /// The OAuth2 options of a client, passed through as given: sign-in is not rebuilt.
    /// </summary>
    public class PipelineOptions
    {
    }

    /// <summary>
    /// Thrown for an answer whose status is not a success, after the response is on the context.
    /// </summary>
    public class RestResponseException : HttpRequestException
    {
        public RestResponseException(HttpResponseMessage response)
            : base($"{response.RequestMessage?.Method} {response.RequestMessage?.RequestUri} answered {(int)response.StatusCode} {response.ReasonPhrase}.",
                null, response.StatusCode)
        {
            RetryAfter = response.Headers.RetryAfter?.Delta ?? (response.Headers.RetryAfter?.Date - DateTimeOffset.UtcNow);
        }

        /// <summary>
        /// The wait the answer's Retry-After header asks for, if any.
        /// </summary>
        public TimeSpan? RetryAfter { get; }
    }
}

namespace Autodesk.Http.JsonApi
{
    /// <summary>
    /// A response read from the single "data" resource of a JSON:API document: its id and
    /// attributes land on the response itself.
    /// </summary>
    public class JsonApiResponse : RestResponse
    {
    }
}
