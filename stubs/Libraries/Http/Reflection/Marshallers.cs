// Stand-in for Autodesk.Http (the maker's own package, not available here): JSON request and response marshallers.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.JsonApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Writes a request's [MarshalTarget] property as the JSON body.
    /// </summary>
    public class ReflectedJsonRequestMarshaller
    {
        private readonly JsonSerializerSettings _settings;

        public ReflectedJsonRequestMarshaller(JsonSerializerSettings settings)
        {
            Check.IsNotNull(settings, nameof(settings));

            _settings = settings;
        }

        /// <summary>
        /// Null when the request has no [MarshalTarget] property.
        /// </summary>
        public virtual HttpContent Marshal(RestRequest request)
        {
            PropertyInfo target = MarshalTarget(request.GetType());
            if (target == null)
            {
                return null;
            }

            string body = JsonConvert.SerializeObject(target.GetValue(request), _settings);
            return new StringContent(body, Encoding.UTF8, "application/json");
        }

        internal static PropertyInfo MarshalTarget(Type type)
        {
            return type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(MarshalTargetAttribute)));
        }
    }

    /// <summary>
    /// Reads a JSON answer into the response's [MarshalTarget] property, or into the response
    /// itself where it has none.
    /// </summary>
    public class ReflectedJsonResponseMarshaller
    {
        private readonly JsonSerializerSettings _settings;

        public ReflectedJsonResponseMarshaller(JsonSerializerSettings settings)
        {
            Check.IsNotNull(settings, nameof(settings));

            _settings = settings;
        }

        /// <summary>
        /// No content, or content this marshaller can't deserialize, gives an empty response.
        /// </summary>
        public virtual async Task<T> UnmarshalAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken)
            where T : RestResponse, new()
        {
            var result = new T();
            if (response == null || !CanDeserialize(response))
            {
                return result;
            }

            string json = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrWhiteSpace(json))
            {
                return result;
            }

            PropertyInfo target = ReflectedJsonRequestMarshaller.MarshalTarget(typeof(T));
            if (target != null)
            {
                target.SetValue(result, JsonConvert.DeserializeObject(json, target.PropertyType, _settings));
                return result;
            }

            JToken token = JsonConvert.DeserializeObject<JToken>(json, _settings);
            if (result is JsonApiResponse)
            {
                token = ResourceFields((JObject)token["data"]);
            }

            using (JsonReader reader = token.CreateReader())
            {
                JsonSerializer.Create(_settings).Populate(reader, result);
            }

            return result;
        }

        /// <summary>
        /// The base reads application/json only.
        /// </summary>
        protected virtual bool CanDeserialize(HttpResponseMessage response)
        {
            return response?.Content?.Headers?.ContentType?.MediaType == "application/json";
        }

        private static JObject ResourceFields(JObject resource)
        {
            var fields = (resource?["attributes"] as JObject)?.DeepClone() as JObject ?? new JObject();
            fields["id"] = resource?["id"];
            return fields;
        }
    }
}
