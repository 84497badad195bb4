// Stand-in for Autodesk.Extensions (the maker's own package, not available here): JSON settings source.
using Newtonsoft.Json;

namespace Autodesk.Extensions.Json.Serialization
{
    /// <summary>
    /// Hands out the JSON settings that the plain JSON clients read and write with.
    /// </summary>
    public interface IJsonSerializationSettingsProvider
    {
        JsonSerializerSettings CreateSerializerSettings();
    }

    /// <summary>
    /// Plain Newtonsoft settings, a new instance on each call.
    /// </summary>
    public class JsonSerializationSettingsProvider : IJsonSerializationSettingsProvider
    {
        public JsonSerializerSettings CreateSerializerSettings()
        {
            return new JsonSerializerSettings();
        }
    }
}
