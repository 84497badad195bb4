/*
 * Turns a JSON:API folder listing into typed collections when Document is set. Included resources
 * become Version objects, data entries are sorted into folders and items, and paging links become
 * previous and next PageParams. Every derived list is recomputed inside the Document setter, so it
 * reflects only the last document assigned; a null document leaves every list null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Extensions;
using Autodesk.Gateway.Client.Entities.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using JsonApiSerializer.JsonApi;
using Newtonsoft.Json.Linq;
using Version = Autodesk.Gateway.Client.Entities.Generic.Version;

namespace Autodesk.Gateway.Client.Entities
{
    public class GetFolderContentsResponse : RestResponse
    {
        private DocumentRoot<IEnumerable<UrnEntity>> _document;

        [MarshalTarget]
        public DocumentRoot<IEnumerable<UrnEntity>> Document
        {
            get { return _document; }
            set
            {
                _document = value;

                // Versions are mapped first because each item is passed together with them to
                // EntitiesHelpers.UpdateItem during folder mapping.
                Versions = MapVersions(_document);

                var mappedFolders = MapFolderContents(_document, Versions);

                FolderContents = mappedFolders.folderContents;
                Folders = mappedFolders.folders;
                FolderItems = mappedFolders.folderItems;
                
                // Without links, PreviousPage and NextPage keep whatever values they already had
                // rather than being reset.
                if (_document?.Links != null)
                {
                    PreviousPage = PageParams.FromDocumentLinks(_document.Links, "prev");
                    NextPage = PageParams.FromDocumentLinks(_document.Links, "next");
                }
            }
        }

        [Obsolete("Please use property Folders or property FolderItems directly.")]
        public IEnumerable<FolderContents> FolderContents { get; private set; }

        public IEnumerable<Folder> Folders { get; private set; }
        public IEnumerable<Item> FolderItems { get; private set; }
        public IEnumerable<Version> Versions { get; private set; }

        public Maybe<PageParams> PreviousPage { get; private set; }
        public Maybe<PageParams> NextPage { get; private set; }

        private static IEnumerable<Version> MapVersions(DocumentRoot<IEnumerable<UrnEntity>> document)
        {
            // Returns null rather than an empty list when there is no document or no included
            // section.
            if (document == null)
                return null;

            var included = document.Included;
            if (included == null)
                return null;

            return included.Select(i =>
            {
                // An included entry without attributes yields a null element, which is kept in the
                // list rather than filtered out.
                var version = i.GetValue("attributes")?.ToObject<Version>();

                if (version != null)
                {
                    version.Id = i.GetValue("id")?.ToString();
                }

                return version;
            }).ToList();
        }

        private static (IEnumerable<FolderContents> folderContents, IEnumerable<Folder> folders, IEnumerable<Item> folderItems) 
            MapFolderContents(DocumentRoot<IEnumerable<UrnEntity>> document, IEnumerable<Version> versions)
        {
            // Classifies each data entry by its runtime type; Folder is tested before Item, and
            // anything else becomes an Unknown entry with neither field set.
            var folderContents = document?.Data?.Select(x =>
            {
                switch (x)
                {
                    case Folder folder:
                        return new FolderContents
                        {
                            Folder = folder,
                            Type = FolderContentsType.Folders
                        };
                    case Item item:
                        return new FolderContents
                        {
                            Item = item,
                            Type = FolderContentsType.Items
                        };
                    default:
                        return new FolderContents
                        {
                            Type = FolderContentsType.Unknown
                        };
                }
            })?.ToList();

            // Unknown entries appear only in FolderContents, never in Folders or FolderItems.
            var folders = folderContents?.Where(x => x.Type == FolderContentsType.Folders)
                .Select(x => x.Folder)?.ToList();

            // Each item is replaced by the result of UpdateItem with the mapped versions, which
            // may be null.
            var items = folderContents?.Where(x => x.Type == FolderContentsType.Items)
                .Select(x => EntitiesHelpers.UpdateItem(x.Item, versions))?.ToList();

            return (folderContents, folders, items);
        }
    }
}
