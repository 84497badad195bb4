/*
 * Version entity identified by urn through UrnEntity. Extension stays an unparsed JSON object, so
 * its shape is left to callers.
 */
using System;

using Newtonsoft.Json.Linq;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Version : UrnEntity
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string MimeType { get; set; }

        public int VersionNumber { get; set; }

        public string CreateUserId { get; set; }

        public string LastModifiedUserId { get; set; }

        public DateTime LastModifiedTime { get; set; }

        public DateTime CreateTime { get; set; }

        public JObject Extension { get; set; }
    }
}
