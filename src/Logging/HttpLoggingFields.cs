/*
 * Field names for the log dictionaries GatewayClientEventBuilder builds; Duration, ResponseCode
 * and ResponseHeaders appear only when that builder has values for them.
 */
namespace Autodesk.Gateway.Client.Logging
{
    public static class HttpLoggingFields
    {
        public static readonly string StartTime = "start_time";
        public static readonly string Duration = "duration";
        public static readonly string Method = "http_method";
        public static readonly string RequestHeaders = "http_request_headers";
        public static readonly string ResponseCode = "http_response_code";
        public static readonly string ResponseHeaders = "http_response_headers";
        public static readonly string Url = "http_url";
    }
}
