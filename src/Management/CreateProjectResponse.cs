/*
 * Result type of CreateProjectAsync, with Project tagged as the marshal target.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Gateway.Client.Management
{
    public class CreateProjectResponse : RestResponse
    {
        [MarshalTarget]
        public Project Project { get; set; }

    }
}
