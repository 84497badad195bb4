/*
 * Data holder pairing an id and name with a free-form dictionary.
 */
using System.Collections.Generic;

namespace Autodesk.Gateway.Client.Management
{
    public class ExternalService
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Dictionary<string, object> Data { get; set; }


    }
}
