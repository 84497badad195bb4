using System;
using Autodesk.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Project
    {
        // These properties are part of ProjectJson, which is used by desktop Connect to
        // synchronize with the cloud. Do not change their names or types.
        public string Name { get; set; }

        public string Id { get; set; }

        // Ignored since we extract it from RootFolder (needed for derived type)
        // Needed server-side
        [JsonIgnore]
        public Urn RootFolderUrn { get; set; }

        // End ProjectJson properties

        // Ignored since we extract it from C4R project (C4R project JSON is ignored, so no C4R project is present)
        // Needed server-side
        [JsonIgnore]
        public Guid Guid { get; set; }

        /// <summary>
        /// Setter opaque object of C4R project and extract guid from it
        /// </summary>
        public JObject C4rProject
        {
            // Write-only: a null object, missing "id" or non-GUID value leaves Guid unchanged
            // instead of throwing.
            set
            {
                var idString = value?.GetValue("id")?.ToString();

                if (!string.IsNullOrEmpty(idString) && Guid.TryParse(idString, out var guid))
                {
                    Guid = guid;
                }
            }
        }

        /// <summary>
        /// Setter opaque object of RootFolder and extract urn from it
        /// </summary>
        public Folder RootFolder
        {
            // Write-only; the Folder itself is not kept, only its URN. A null folder or unparsable
            // Id gives whatever an empty Maybe's Value yields.
            set
            {
                RootFolderUrn = Urn.TryFromString(value?.Id).Value;
            }
        }
    }
}
