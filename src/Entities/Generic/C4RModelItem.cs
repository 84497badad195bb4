/*
 * Extends Item with model-specific fields read from JSON. GUID fields arrive as strings and pass
 * through a lenient parser before they land in typed Guid properties. SetBaseProperties copies the
 * shared Item fields from another Item and leaves the extra fields untouched.
 */
using System;
using Autodesk.Extensions;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class C4RModelItem : Item
    {
        /// <summary>
        /// Copies only base Item fields; MimeType, the GUIDs, ModelVersion and the composite fields
        /// keep their current values.
        /// </summary>
        internal void SetBaseProperties(Item item)
        {
            DisplayName = item.DisplayName;
            CreateUserId = item.CreateUserId;
            LastModifiedUserId = item.LastModifiedUserId;
            LastModifiedTime = item.LastModifiedTime;
            CreateTime = item.CreateTime;
            Id = item.Id;
            UrnId = item.UrnId;
            Extension = item.Extension;
            Tip = item.Tip;
            PathInProject = item.PathInProject;
        }

        public static readonly string C4RModelExtensionType = "items:autodesk.bim360:C4RModel";

        public string MimeType { get; set; }

        [JsonIgnore] 
        public Guid ModelGuid { get; set; }

        /// <summary>
        /// The JSON field named ModelGuid binds to this write-only setter, while ModelGuid itself
        /// is ignored by the serializer, so incoming text always goes through ParseC4RGuid.
        /// </summary>
        [JsonProperty(nameof(ModelGuid))] 
        public string ModelGuidString { set { ModelGuid = ParseC4RGuid(value); } }
        [JsonIgnore]
        public Guid ProjectGuid { get; set; }

        [JsonProperty(nameof(ProjectGuid))]
        public string ProjectGuidString { set { ProjectGuid = ParseC4RGuid(value); } }

        public int ModelVersion { get; set; }
        public bool IsCompositeDesign { get; set; }
        public string CompositeParentFile { get; set; }
        [JsonIgnore]
        public Urn OriginalItemUrn { get; set; }

        [JsonProperty(nameof(OriginalItemUrn))]
        public string OriginalItemUrnString { set { OriginalItemUrn = Urn.TryFromString(value).Value; } }

        private static Guid ParseC4RGuid(string guidAsString)
        {
            if (string.IsNullOrEmpty(guidAsString))
                return Guid.Empty;

            var guidParsed = Guid.TryParse(guidAsString, out var parsedGuid);
            if (guidParsed)
                return parsedGuid;

            // Retries with the first four characters removed: "GUID" followed by a hyphenated
            // 36-character value parses to that value. Anything else, including null or empty
            // input, yields Guid.Empty.
            if (guidAsString.StartsWith("GUID"))
            {
                guidParsed = Guid.TryParse(guidAsString.Remove(0,4), out var guidRemoved);
                if (guidParsed)
                    return guidRemoved;
            }
            
            return Guid.Empty;
        }
    }
}
