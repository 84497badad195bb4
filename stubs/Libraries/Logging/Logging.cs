// Stand-in for Autodesk.Logging (the maker's own package, not available here): event and scope maps of a call.
using System.Collections.Generic;
using Autodesk.Extensions;
using Autodesk.Http;

namespace Autodesk.Logging
{
    /// <summary>
    /// Builds the map logged for one call.
    /// </summary>
    public interface IEventBuilder
    {
        Dictionary<string, object> BuildEvent(IRestClientContext context);

        Dictionary<string, object> BuildEvent(IRestClientContext context, long durationInMilliseconds);
    }

    /// <summary>
    /// Builds the logging scope of one call.
    /// </summary>
    public interface IContextBuilder
    {
        Dictionary<string, object> BuildContext(IRestClientContext context);
    }

    /// <summary>
    /// A scope that names the call's request type.
    /// </summary>
    public class DefaultContextBuilder : IContextBuilder
    {
        public Dictionary<string, object> BuildContext(IRestClientContext context)
        {
            Check.IsNotNull(context, nameof(context));

            return new Dictionary<string, object>
            {
                ["request_type"] = context.RequestContext.Request?.GetType().Name
            };
        }
    }
}
