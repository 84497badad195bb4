/*
 * Describes one page request: a first page has a size and an empty cursor, and any later page has
 * a cursor and no size. Instances come only from the factory methods. FromDocumentLinks turns a
 * response's prev or next link into one by passing the link's query string to FromQueryString.
 */
using System;
using System.Web;
using Autodesk.Extensions;
using JsonApiSerializer.JsonApi;

namespace Autodesk.Gateway.Client.Entities
{
    public class PageParams
    {
        public int? Size { get; private set; }
        public string Cursor { get; private set; }

        private PageParams()
        {
            
        }

        public static PageParams CreateFirstPage(int size)
        {
            Check.IsPositive(size, nameof(size));
            return new PageParams {Size = size, Cursor = String.Empty};
        }

        public static PageParams CreateNonFirstPage(string cursor)
        {
            Check.IsFalse(String.IsNullOrEmpty(cursor), nameof(cursor));
            return new PageParams {Size = null, Cursor = cursor};
        }

        /// <summary>
        /// A cursor wins over a size: "page[cursor]=abc&amp;page[size]=50" gives a later page with
        /// cursor abc and a null Size, while "page[size]=50" alone gives a first page of 50. A
        /// non-numeric size returns null.
        /// </summary>
        public static Maybe<PageParams> FromQueryString(string queryString)
        {
            if (string.IsNullOrEmpty(queryString))
                return null;

            var parsedQueryString = HttpUtility.ParseQueryString(queryString);
            var queryStringCursor = parsedQueryString.Get("page[cursor]");
            if (!string.IsNullOrEmpty(queryStringCursor))
            {
                return CreateNonFirstPage(queryStringCursor);
            }
            
            var queryStringPageSize = parsedQueryString.Get("page[size]");
            if (!string.IsNullOrEmpty(queryStringPageSize) && int.TryParse(queryStringPageSize, out int queryStringPageSizeNum))
            {
                return CreateFirstPage(queryStringPageSizeNum);
            }

            return null;
        }

        public static Maybe<PageParams> FromDocumentLinks(Links links, string linkKey)
        {
            if (!links.ContainsKey(linkKey))
                return null;
            
            var pageLink = links[linkKey].Href;
            if (string.IsNullOrEmpty(pageLink))
                return null;
            
            // The href must be an absolute URI, since new Uri(string) rejects relative text.
            return FromQueryString(new Uri(pageLink).Query);
        }
    }
}
