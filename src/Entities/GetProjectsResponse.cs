/*
 * Unpacks a JSON:API project listing when Document is set. Projects takes the data entries
 * directly, and the prev and next links are parsed into PageParams for paging.
 */
using System.Collections.Generic;
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetProjectsResponse: RestResponse
    {
        private DocumentRoot<IEnumerable<Project>> _document;

        [MarshalTarget]
        public DocumentRoot<IEnumerable<Project>> Document
        {
            get { return _document; }
            set
            {
                // A null document leaves Projects null.
                _document = value;
                Projects = _document?.Data;

                // If the document has no links, PreviousPage and NextPage keep their earlier
                // values; a missing prev or next link gives the null result of FromDocumentLinks.
                if (_document?.Links != null)
                {
                    PreviousPage = PageParams.FromDocumentLinks(_document.Links, "prev");
                    NextPage = PageParams.FromDocumentLinks(_document.Links, "next");
                }
            }
        }

        public IEnumerable<Project> Projects { get; private set; }

        public Maybe<PageParams> PreviousPage { get; private set; }
        public Maybe<PageParams> NextPage { get; private set; }
    }
}
