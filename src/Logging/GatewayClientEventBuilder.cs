/*
 * Turns a REST client context into a dictionary of log fields keyed by HttpLoggingFields. Request
 * and response headers are each flattened to a name and its joined values, filtered to names
 * starting with x-ads, stripped of redacted names and rendered as one braced string. Duration,
 * response code and response headers join the map only when present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Logging;

namespace Autodesk.Gateway.Client.Logging
{
    public class GatewayClientEventBuilder : IEventBuilder
    {
        private static readonly string _headerPrefix = "x-ads";

        public Dictionary<string, object> BuildEvent(IRestClientContext clientContext)
        {
            // Passes -1, which the duration check below rejects, so this overload never logs a
            // duration.
            return BuildEvent(clientContext, -1);
        }

        public Dictionary<string, object> BuildEvent(IRestClientContext clientContext, long durationInMilliseconds)
        {
            Check.IsNotNull(clientContext, nameof(clientContext));

            HttpRequestMessage request = clientContext.RequestContext.HttpRequest;
            HttpResponseMessage response = clientContext.ResponseContext?.HttpResponse;

            // StartTime is taken when BuildEvent runs, not read from the request; request headers
            // are always added, as an empty string if none pass the filter.
            var map = new Dictionary<string, object>
            {
                [HttpLoggingFields.StartTime] = DateTime.UtcNow,
                [HttpLoggingFields.Method] = request?.Method?.Method,
                [HttpLoggingFields.Url] = request?.RequestUri,
                [HttpLoggingFields.RequestHeaders] =
                    ToHeadersString(HeadersToMap(request?.Headers), _headerPrefix)
            };

            // Zero as well as negative durations are left out.
            if (durationInMilliseconds > 0)
            {
                map.Add(HttpLoggingFields.Duration, durationInMilliseconds);
            }

            if (response != null)
            {
                map.Add(HttpLoggingFields.ResponseCode, clientContext.ResponseContext?.HttpResponse?.StatusCode);
                // Unlike request headers, response headers are added only when some survive
                // filtering.
                string responseHeaders = ToHeadersString(HeadersToMap(response.Headers), _headerPrefix);

                if (!string.IsNullOrWhiteSpace(responseHeaders))
                {
                    map.Add(HttpLoggingFields.ResponseHeaders, responseHeaders);
                }
            }

            return map;
        }

        private static IDictionary<string, string> HeadersToMap(HttpHeaders headers)
        {
            // Joins the values of one header with ';', so Accept: a, b becomes a;b; a null header
            // collection gives null.
            return headers?.ToDictionary(h => h.Key, h => string.Join(";", h.Value));
        }

        private static string ToHeadersString(IDictionary<string, string> headers, string headerPrefix = null)
        {
            // The ?. carries through Select and Where, so null headers give a null list and then
            // an empty string from BuildHeaderString.
            IEnumerable<string> list = headers
                ?.Select(
                    header =>
                    {
                        // The prefix check is case-sensitive, so a header named X-ADS-Foo is left
                        // out.
                        if (headerPrefix != null && !header.Key.StartsWith(headerPrefix))
                        {
                            return null;
                        }

                        string value = RedactedHeaderValue(header.Key, header.Value);

                        if (value == null)
                        {
                            return null;
                        }

                        return $"{header.Key}={value}";
                    })
                .Where(s => s != null);

            return BuildHeaderString(list);
        }

        private static string BuildHeaderString(IEnumerable<string> list)
        {
            if (list == null || !list.Any())
            {
                return string.Empty;
            }

            // Example: x-ads-request-id: r1, Accept: json and x-ads-gateway-secret: s yield
            // {x-ads-request-id=r1}.
            return "{" + string.Join(",", list) + "}";
        }

        private static string RedactedHeaderValue(string name, string value)
        {
            // Listed names, compared ordinally ignoring case, return null, so the header is
            // dropped entirely rather than shown masked.
            if (name.Equals("x-ads-gateway-secret", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-ads-developer-email", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-forwarded-for", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("Authorization", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-ads-id-token", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return value;
        }
    }
}
