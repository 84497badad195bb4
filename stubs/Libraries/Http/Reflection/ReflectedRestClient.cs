// Stand-in for Autodesk.Http (the maker's own package, not available here): the client that sends calls by their attributes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Sends a request by the HttpGet or HttpPost attribute of the client method that called it.
    /// </summary>
    public interface IReflectedRestClient
    {
        ReflectedJsonRequestMarshaller RequestMarshaller { get; }

        Task<T> SendAsync<T>(RestRequest request, CancellationToken token, [CallerMemberName] string caller = null)
            where T : RestResponse, new();

        Task<T> SendAsync<T>(
            RestRequest request,
            ReflectedJsonRequestMarshaller requestMarshaller,
            ReflectedJsonResponseMarshaller responseMarshaller,
            CancellationToken token,
            [CallerMemberName] string caller = null)
            where T : RestResponse, new();
    }

    /// <summary>
    /// Makes reflected clients over a pipeline, with their own marshallers.
    /// </summary>
    public interface IReflectedRestClientFactory
    {
        IReflectedRestClient Create(
            IRestClientPipelineBuilder builder,
            RestClientOptions options,
            Func<ReflectedJsonRequestMarshaller> requestMarshallerFactory,
            Func<ReflectedJsonResponseMarshaller> responseMarshallerFactory);
    }

    /// <summary>
    /// Makes reflected clients that share one HttpClient.
    /// </summary>
    public class ReflectedRestClientFactory : IReflectedRestClientFactory
    {
        private readonly HttpClient _httpClient = new HttpClient();

        public IReflectedRestClient Create(
            IRestClientPipelineBuilder builder,
            RestClientOptions options,
            Func<ReflectedJsonRequestMarshaller> requestMarshallerFactory,
            Func<ReflectedJsonResponseMarshaller> responseMarshallerFactory)
        {
            Check.IsNotNull(builder, nameof(builder));
            Check.IsNotNull(options, nameof(options));
            Check.IsNotNull(options.BaseAddress, nameof(options.BaseAddress));
            Check.IsNotNull(requestMarshallerFactory, nameof(requestMarshallerFactory));
            Check.IsNotNull(responseMarshallerFactory, nameof(responseMarshallerFactory));

            return new ReflectedRestClient(
                _httpClient, options, builder.Handlers.ToList(), requestMarshallerFactory(), responseMarshallerFactory());
        }
    }

    internal class ReflectedRestClient : IReflectedRestClient
    {
        private static readonly ConcurrentDictionary<(string, Type), HttpMethodAttribute> Routes =
            new ConcurrentDictionary<(string, Type), HttpMethodAttribute>();

        private static readonly Regex Placeholder = new Regex(@"\{(\w+)\}");

        private readonly HttpClient _httpClient;
        private readonly RestClientOptions _options;
        private readonly IReadOnlyList<RestClientPipelineDelegatingHandler> _stages;
        private readonly ReflectedJsonResponseMarshaller _responseMarshaller;

        public ReflectedRestClient(
            HttpClient httpClient,
            RestClientOptions options,
            IReadOnlyList<RestClientPipelineDelegatingHandler> stages,
            ReflectedJsonRequestMarshaller requestMarshaller,
            ReflectedJsonResponseMarshaller responseMarshaller)
        {
            _httpClient = httpClient;
            _options = options;
            _stages = stages;
            RequestMarshaller = requestMarshaller;
            _responseMarshaller = responseMarshaller;
        }

        public ReflectedJsonRequestMarshaller RequestMarshaller { get; }

        public Task<T> SendAsync<T>(RestRequest request, CancellationToken token, [CallerMemberName] string caller = null)
            where T : RestResponse, new()
        {
            return SendAsync<T>(request, RequestMarshaller, _responseMarshaller, token, caller);
        }

        public async Task<T> SendAsync<T>(
            RestRequest request,
            ReflectedJsonRequestMarshaller requestMarshaller,
            ReflectedJsonResponseMarshaller responseMarshaller,
            CancellationToken token,
            [CallerMemberName] string caller = null)
            where T : RestResponse, new()
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(requestMarshaller, nameof(requestMarshaller));
            Check.IsNotNull(responseMarshaller, nameof(responseMarshaller));

            HttpMethodAttribute route = Routes.GetOrAdd((caller, request.GetType()), key => FindRoute(key.Item1, key.Item2));
            string query = route.QueryTemplate == null ? string.Empty : "?" + Fill(route.QueryTemplate, request, true);
            var uri = new Uri(_options.BaseAddress.ToString().TrimEnd('/') + "/" + Fill(route.PathTemplate, request, false) + query);

            var context = new RestClientContext(
                request, () => CreateHttpRequest(route.Method, uri, request, requestMarshaller), _stages, SendCoreAsync);
            await context.NextAsync(token).ConfigureAwait(false);

            return await responseMarshaller.UnmarshalAsync<T>(context.ResponseContext.HttpResponse, token).ConfigureAwait(false);
        }

        /// <summary>
        /// The method named by the caller whose first parameter takes the request, in the
        /// assemblies of the request's type and its bases.
        /// </summary>
        private static HttpMethodAttribute FindRoute(string caller, Type requestType)
        {
            var assemblies = new HashSet<Assembly>();
            for (Type type = requestType; type != null; type = type.BaseType)
            {
                assemblies.Add(type.Assembly);
            }

            HttpMethodAttribute route = assemblies
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                .Where(m => m.Name == caller && m.GetParameters().FirstOrDefault()?.ParameterType.IsAssignableFrom(requestType) == true)
                .Select(m => m.GetCustomAttribute<HttpMethodAttribute>())
                .FirstOrDefault(a => a != null);

            return route ?? throw new InvalidOperationException(
                $"No method {caller}({requestType.Name}) carries an HttpGet or HttpPost attribute.");
        }

        /// <summary>
        /// Path values go in as they are, query values escaped; a null value gives an empty one.
        /// </summary>
        private static string Fill(string template, RestRequest request, bool escape)
        {
            return Placeholder.Replace(template, match =>
            {
                PropertyInfo property = request.GetType().GetProperty(match.Groups[1].Value)
                    ?? throw new InvalidOperationException($"{request.GetType().Name} has no property {match.Groups[1].Value}.");
                string value = property.GetValue(request)?.ToString() ?? string.Empty;
                return escape ? Uri.EscapeDataString(value) : value;
            });
        }

        private static HttpRequestMessage CreateHttpRequest(
            HttpMethod method, Uri uri, RestRequest request, ReflectedJsonRequestMarshaller requestMarshaller)
        {
            var httpRequest = new HttpRequestMessage(method, uri) { Content = requestMarshaller.Marshal(request) };

            foreach (PropertyInfo property in request.GetType().GetProperties())
            {
                string headerName = property.GetCustomAttribute<MarshalHeaderAttribute>()?.HeaderName;
                object value = headerName == null ? null : property.GetValue(request);
                if (value != null)
                {
                    httpRequest.Headers.TryAddWithoutValidation(headerName, value.ToString());
                }
            }

            return httpRequest;
        }

        /// <summary>
        /// The last stage: signs and sends the request, puts the response on the context and
        /// throws when its status is not a success.
        /// </summary>
        private async Task SendCoreAsync(RestClientContext context, CancellationToken token)
        {
            HttpRequestMessage httpRequest = context.RequestContext.HttpRequest;
            RestClientAuthorization authorization = _options.Authorization;

            if (authorization?.CustomSigner != null)
            {
                await authorization.CustomSigner.SignAsync(httpRequest, token).ConfigureAwait(false);
            }
            else if (authorization?.Credentials?.Token != null)
            {
                httpRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authorization.Credentials.Token);
            }

            HttpResponseMessage response = await _httpClient.SendAsync(httpRequest, token).ConfigureAwait(false);
            context.ResponseContext.HttpResponse = response;

            if (!response.IsSuccessStatusCode)
            {
                throw new RestResponseException(response);
            }
        }
    }
}
