/*
 * Request body for project creation, posted by ManagementClient.CreateProjectAsync. Its Project
 * property is tagged as the marshal target.
 */
using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Reflection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Management
{
    public class CreateProjectRequest :RestRequest
    {
        [MarshalTarget]
        public Project Project { get; set; }
    }
}
