/*
 * Request shapes for a JSON:API check-permission command: the document's attributes name the
 * resources to check, and a fixed-type extension carries the actions required of them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class CheckPermissionRequest : RestRequest
    {
        [MarshalTarget]
        public DocumentRoot<CheckPermissionAttributes> Document { get; set; }
        /// <summary>
        /// Fills the {ProjectId} segment of the commands path in
        /// ForgeDmClient.CheckPermissionsAsync.
        /// </summary>
        public string ProjectId { get; set; }
    }

    public class CheckPermissionAttributes
    {
        public CheckPermissionExtension Extension { get; set; }
        public IEnumerable<Resource> Resources { get; set; }
        public string Id { get; set; }
        public string Type  { get; } = ForgeDmEntityTypes.Commands;
    }

    public class Resource
    {
        public string Id { get; set; }
        public string Type { get; set; }
    }

    public class CheckPermissionExtension
    {
        /// <summary>
        /// Type and Version are get-only with initializers, so every request sends the
        /// CheckPermission command type and version 1.0, and callers cannot change them.
        /// </summary>
        public string Type { get; } = ForgeDmTypes.CommandsCheckPermission;
        public string Version { get; } = "1.0";
        [Newtonsoft.Json.JsonProperty("data")]
        public  PermissionCommandData ActionData{ get; set; }

    }

    public class PermissionCommandData
    {
        public IEnumerable<string> RequiredActions { get; set; }
    }
}
