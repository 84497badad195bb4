// Stand-in for the package JsonApiSerializer (not served here): a JSON:API top-level document.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace JsonApiSerializer.JsonApi
{
    /// <summary>
    /// A JSON:API document: its primary data, the raw included resource objects and its links.
    /// </summary>
    public class DocumentRoot<TData>
    {
        public TData Data { get; set; }

        public List<JObject> Included { get; set; }

        public Links Links { get; set; }
    }

    /// <summary>
    /// A document's links by name, e.g. "next" and "prev".
    /// </summary>
    public class Links : Dictionary<string, Link>
    {
    }

    /// <summary>
    /// One link; it may come as an object with "href" or as a plain string.
    /// </summary>
    public class Link
    {
        public string Href { get; set; }
    }
}
