/*
 * Project-scoped request for one version; EncodedVersionId URL-encodes the URN text, so characters
 * such as colons become %3A.
 */
using System.Net;
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Entities.Generic;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetVersionItemRequest : ProjectBasedRequest
    {
        public Urn VersionId { get; set; }

        public string EncodedVersionId => WebUtility.UrlEncode(VersionId.ToString());
    }
}
