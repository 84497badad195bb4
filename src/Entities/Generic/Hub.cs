/*
 * Plain hub record holding its name, identifier and region.
 */
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Hub
    {
        public string Name { get; set; }
        public string Id { get; set; }

        public string Region { get; set; }
    }
}
