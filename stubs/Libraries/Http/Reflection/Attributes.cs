// Stand-in for Autodesk.Http (the maker's own package, not available here): route and marshalling attributes.
using System;
using System.Net.Http;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// The route of a client method; {Name} in the templates takes the request property Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public abstract class HttpMethodAttribute : Attribute
    {
        public string PathTemplate { get; set; }

        public string QueryTemplate { get; set; }

        public abstract HttpMethod Method { get; }
    }

    /// <summary>
    /// The client method sends a GET.
    /// </summary>
    public class HttpGetAttribute : HttpMethodAttribute
    {
        public override HttpMethod Method => HttpMethod.Get;
    }

    /// <summary>
    /// The client method sends a POST.
    /// </summary>
    public class HttpPostAttribute : HttpMethodAttribute
    {
        public override HttpMethod Method => HttpMethod.Post;
    }

    /// <summary>
    /// On a request, the property sent as the body; on a response, the property the body is read
    /// into.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MarshalTargetAttribute : Attribute
    {
    }

    /// <summary>
    /// The request property is sent, when it has a value, as the named header.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MarshalHeaderAttribute : Attribute
    {
        public string HeaderName { get; set; }
    }
}
