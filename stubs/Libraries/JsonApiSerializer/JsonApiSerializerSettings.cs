// Stand-in for the package JsonApiSerializer (not served here): settings that read and write JSON:API documents.
using System;
using System.Linq;
using JsonApiSerializer.JsonApi;
using JsonApiSerializer.JsonConverters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonApiSerializer
{
    /// <summary>
    /// Newtonsoft settings under which a DocumentRoot is a JSON:API document and every other type
    /// plain JSON; names are written camelCased unless a JsonProperty names them.
    /// </summary>
    public class JsonApiSerializerSettings : JsonSerializerSettings
    {
        public JsonApiSerializerSettings()
            : this(new ResourceObjectConverter())
        {
        }

        public JsonApiSerializerSettings(ResourceObjectConverter resourceObjectConverter)
        {
            ArgumentNullException.ThrowIfNull(resourceObjectConverter);

            ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() };
            NullValueHandling = NullValueHandling.Ignore;
            Converters.Add(new DocumentRootConverter(resourceObjectConverter));
        }

        /// <summary>
        /// Reads and writes DocumentRoot objects, handing each resource object to the settings'
        /// resource object converter.
        /// </summary>
        private class DocumentRootConverter : JsonConverter
        {
            private readonly ResourceObjectConverter _resources;

            public DocumentRootConverter(ResourceObjectConverter resources)
            {
                _resources = resources;
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(DocumentRoot<>);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }

                JObject document = JObject.Load(reader);
                object root = Activator.CreateInstance(objectType);
                object data = _resources.ReadData(document["data"], objectType.GetGenericArguments()[0], serializer);

                objectType.GetProperty("Data").SetValue(root, data);
                objectType.GetProperty("Included").SetValue(root, (document["included"] as JArray)?.OfType<JObject>().ToList());
                objectType.GetProperty("Links").SetValue(root, ReadLinks(document["links"] as JObject));
                return root;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                object data = value.GetType().GetProperty("Data").GetValue(value);
                // This stub writes only the data member, so Links and Included set on a root never
                // reach the output; the library's own converter also writes a document's links
                // when they are set.
                new JObject { ["data"] = _resources.WriteData(data, serializer) }.WriteTo(writer);
            }

            private static Links ReadLinks(JObject links)
            {
                if (links == null)
                {
                    return null;
                }

                var result = new Links();
                foreach (JProperty link in links.Properties())
                {
                    string href = link.Value is JObject linkObject ? (string)linkObject["href"] : (string)link.Value;
                    result[link.Name] = new Link { Href = href };
                }

                return result;
            }
        }
    }
}
