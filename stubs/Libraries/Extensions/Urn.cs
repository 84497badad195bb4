// Stand-in for Autodesk.Extensions (the maker's own package, not available here): URN value type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Extensions
{
    /// <summary>
    /// A URN of the form urn:namespace-id:resource-name[?query], compared by its text.
    /// </summary>
    public class Urn : IEquatable<Urn>
    {
        private const string Scheme = "urn:";
        private readonly string _query;

        public Urn(string namespaceId, string resourceName)
            : this(namespaceId, resourceName, null)
        {
        }

        private Urn(string namespaceId, string resourceName, string query)
        {
            Check.IsNotNull(namespaceId, nameof(namespaceId));
            Check.IsNotNull(resourceName, nameof(resourceName));

            NamespaceId = namespaceId;
            ResourceName = resourceName;
            _query = query;
            QueryParameters = (query ?? string.Empty)
                .Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .Select(pair => new KeyValuePair<string, string>(
                    Uri.UnescapeDataString(pair[0]), pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty))
                .ToList();
        }

        public string NamespaceId { get; }

        public string ResourceName { get; }

        public IReadOnlyList<KeyValuePair<string, string>> QueryParameters { get; }

        /// <summary>
        /// Empty for null, empty or non-URN text.
        /// </summary>
        public static Maybe<Urn> TryFromString(string value)
        {
            if (string.IsNullOrEmpty(value) || !value.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string[] urnAndQuery = value.Substring(Scheme.Length).Split('?', 2);
            string[] parts = urnAndQuery[0].Split(':', 2);
            if (parts.Length < 2 || parts[0].Length == 0 || parts[1].Length == 0)
            {
                return null;
            }

            return new Urn(parts[0], parts[1], urnAndQuery.Length > 1 ? urnAndQuery[1] : null);
        }

        public override string ToString()
        {
            string urn = Scheme + NamespaceId + ":" + ResourceName;
            return _query == null ? urn : urn + "?" + _query;
        }

        public bool Equals(Urn other)
        {
            return other != null && string.Equals(ToString(), other.ToString(), StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Urn);
        }

        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(ToString());
        }
    }
}
