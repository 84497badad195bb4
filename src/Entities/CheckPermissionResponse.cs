/*
 * Shapes the JSON:API reply to a check-permission command: each PermissionResponseAttributes holds
 * a status and an extension whose data lists per-resource Permission entries alongside the actions
 * that were required.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using Autodesk.Http.JsonApi;
using JsonApiSerializer.JsonApi;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities
{
    public class CheckPermissionResponse : RestResponse
    {
        [MarshalTarget]
        public DocumentRoot<PermissionResponseAttributes> PermissionsData { get; set; }
    }

    public class PermissionResponseAttributes
    {
        public PermissionResponseExtension Extension { get; set; }
        public string Status { get; set; }
        public string Id { get; set; }
    }

    public class PermissionResponseExtension
    {
        public string Type { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Read from the JSON key "data".
        /// </summary>
        [JsonProperty("data")]
        public PermissionResponseData Data { get; set; }
    }

    public class PermissionResponseData
    {
        public IEnumerable<Permission> Permissions { get; set; }
        public IEnumerable<string> RequiredActions { get; set; }
    }

    public class Permission
    {
        public string Id { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Maps the JSON key "permission" onto HasPermission, so renaming the property leaves the
        /// wire format unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "permission")]
        public bool HasPermission { get; set; }
    }
}
