// Stand-in for the package JsonApiSerializer (not served here): reads and writes JSON:API resource objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonApiSerializer.JsonConverters
{
    /// <summary>
    /// Maps resource objects to classes: id and type to the Id and Type properties, attributes to
    /// properties by name, and each relationship's data to the property of that name.
    /// </summary>
    public class ResourceObjectConverter
    {
        /// <summary>
        /// Creates the object a resource of the given JSON:API type is read into.
        /// </summary>
        protected virtual object CreateObject(Type objectType, string jsonapiType, JsonSerializer serializer)
        {
            return Activator.CreateInstance(objectType);
        }

        /// <summary>
        /// Reads one resource object or an array of them; one object read into an enumerable
        /// target gives a list of one.
        /// </summary>
        internal object ReadData(JToken data, Type type, JsonSerializer serializer)
        {
            if (data == null || data.Type == JTokenType.Null)
            {
                return null;
            }

            Type elementType = ElementType(type);
            if (elementType == null)
            {
                return ReadResource((JObject)data, type, serializer);
            }

            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (JToken resource in data as JArray ?? new JArray(data))
            {
                list.Add(ReadResource((JObject)resource, elementType, serializer));
            }

            return list;
        }

        /// <summary>
        /// Writes the primary data of a document: one resource object or an array of them.
        /// </summary>
        internal JToken WriteData(object data, JsonSerializer serializer)
        {
            if (data == null)
            {
                return JValue.CreateNull();
            }

            if (ElementType(data.GetType()) != null)
            {
                return new JArray(((IEnumerable)data).Cast<object>().Select(r => WriteResource(r, serializer, false)));
            }

            return WriteResource(data, serializer, false);
        }

        private object ReadResource(JObject resource, Type type, JsonSerializer serializer)
        {
            object target = CreateObject(type, (string)resource["type"], serializer);
            var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(target.GetType());

            SetMember(contract, target, "id", resource["id"], serializer);
            SetMember(contract, target, "type", resource["type"], serializer);

            if (resource["attributes"] is JObject attributes)
            {
                using (JsonReader reader = attributes.CreateReader())
                {
                    serializer.Populate(reader, target);
                }
            }

            if (resource["relationships"] is JObject relationships)
            {
                foreach (JProperty relationship in relationships.Properties())
                {
                    JsonProperty property = WritableProperty(contract, relationship.Name);
                    property?.ValueProvider.SetValue(
                        target, ReadData(relationship.Value["data"], property.PropertyType, serializer));
                }
            }

            return target;
        }

        private static void SetMember(JsonObjectContract contract, object target, string name, JToken value, JsonSerializer serializer)
        {
            JsonProperty property = WritableProperty(contract, name);
            if (property != null && value != null)
            {
                property.ValueProvider.SetValue(target, value.ToObject(property.PropertyType, serializer));
            }
        }

        private static JsonProperty WritableProperty(JsonObjectContract contract, string name)
        {
            JsonProperty property = contract.Properties.GetClosestMatchProperty(name);
            return property != null && property.Writable && !property.Ignored ? property : null;
        }

        /// <summary>
        /// Id and Type go to "id" and "type"; a resource, or a list of them, becomes a relationship
        /// of resource identifiers; every other non-null property becomes an attribute.
        /// </summary>
        private static JObject WriteResource(object value, JsonSerializer serializer, bool identifierOnly)
        {
            var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(value.GetType());
            var resource = new JObject();
            var attributes = new JObject();
            var relationships = new JObject();

            foreach (JsonProperty property in contract.Properties.Where(p => p.Readable && !p.Ignored))
            {
                object member = property.ValueProvider.GetValue(value);
                if (member == null)
                {
                    continue;
                }

                if (property.UnderlyingName == "Id" || property.UnderlyingName == "Type")
                {
                    resource[property.UnderlyingName.ToLowerInvariant()] = JToken.FromObject(member, serializer);
                }
                else if (IsResource(member.GetType()) || IsResource(ElementType(member.GetType())))
                {
                    JToken identifiers = member is IEnumerable list
                        ? new JArray(list.Cast<object>().Select(r => WriteResource(r, serializer, true)))
                        : WriteResource(member, serializer, true);
                    relationships[property.PropertyName] = new JObject { ["data"] = identifiers };
                }
                else
                {
                    attributes[property.PropertyName] = JToken.FromObject(member, serializer);
                }
            }

            if (!identifierOnly && attributes.HasValues)
            {
                resource["attributes"] = attributes;
            }

            if (!identifierOnly && relationships.HasValues)
            {
                resource["relationships"] = relationships;
            }

            return resource;
        }

        private static bool IsResource(Type type)
        {
            return type != null && type.GetProperty("Id") != null && type.GetProperty("Type") != null;
        }

        private static Type ElementType(Type type)
        {
            if (type == typeof(string) || typeof(JToken).IsAssignableFrom(type))
            {
                return null;
            }

            Type enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }
    }
}
