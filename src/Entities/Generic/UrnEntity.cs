/*
 * Base for entities whose string Id is also parsed into a Urn. Setting Id always stores the raw
 * string, and UrnId changes only when that string parses.
 */
using System.Linq;

using Autodesk.Extensions;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public abstract class UrnEntity
    {
        private string _id = null;

        public string Id
        {
            get => _id;

            set
            {
                _id = value;

                var parsedUrn = Urn.TryFromString(_id);
                // An unparseable value leaves UrnId at its earlier value instead of clearing it.
                if (parsedUrn.HasNoValue)
                {
                    return;
                }

                // Query parameters are dropped, so UrnId keeps only the namespace id and the
                // resource name.
                if (parsedUrn.Value.QueryParameters.Any())
                {
                    UrnId = new Urn(parsedUrn.Value.NamespaceId, parsedUrn.Value.ResourceName);
                }
                else
                {
                    UrnId = parsedUrn.Value;
                }
            }
        }

        public Urn UrnId { get; protected set; }
    }
}
