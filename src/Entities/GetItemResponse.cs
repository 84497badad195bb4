/*
 * Maps a JSON:API item document into one Item plus its included versions when Document is set.
 * Versions are read from the included section first, and then the single data entry is passed with
 * them to EntitiesHelpers.UpdateItem.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;
using Newtonsoft.Json.Linq;
using Version = Autodesk.Gateway.Client.Entities.Generic.Version;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetItemResponse: RestResponse
    {
        private DocumentRoot<IEnumerable<UrnEntity>> _document;
        public Item Item { get; set; }


        [MarshalTarget]
        public DocumentRoot<IEnumerable<UrnEntity>> Document
        {
            get { return _document; }
            set
            {
                _document = value;
                Versions = MapVersions(_document);
                // Single demands exactly one data entry; non-Item entries are cast to null rather
                // than dropped, so they still count toward that one.
                Item = EntitiesHelpers.UpdateItem(
                    Document.Data.Select(x => x as Item).ToList()
                        .Single(), Versions
                );
            }
        }
        public IEnumerable<Version> Versions { get; private set; }

        private static IEnumerable<Version> MapVersions(DocumentRoot<IEnumerable<UrnEntity>> document)
        {
            // Returns null when there is no document or no included section; included entries
            // without attributes become null elements.
            if (document == null)
                return null;

            var included = document.Included;
            if (included == null)
                return null;

            return included.Select(i =>
            {
                var version = i.GetValue("attributes")?.ToObject<Version>();

                if (version != null)
                {
                    version.Id = i.GetValue("id")?.ToString();
                }

                return version;
            }).ToList();
        }
    }
}
