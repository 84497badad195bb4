/*
 * Attaches the matching version from a list to an item's tip. When the item's extension type is
 * C4RModelItem.C4RModelExtensionType, it swaps the item for a C4RModelItem parsed from that
 * version's extension data. Callers must use the returned object, which may be a different
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gateway.Client.Entities.Generic;

namespace Autodesk.Gateway.Client.Entities
{
    internal static class EntitiesHelpers
    {
        public static Item UpdateItem(Item item, IEnumerable<Version> versions)
        {
            if (versions == null || !versions.Any() || item.Tip == null)
            {
                return item;
            }

            // Overwrites any earlier Tip.Version: it becomes null when no UrnId matches, and
            // SingleOrDefault throws if two versions share the UrnId.
            item.Tip.Version = versions.SingleOrDefault(k => k.UrnId.Equals(item.Tip.UrnId));

            if (item.Extension != null &&
                item.Extension.Type == C4RModelItem.C4RModelExtensionType &&
                item.Tip.Version != null &&
                item.Tip.Version.Extension != null)
            {

                C4RModelItem c4RModelItem = item.Tip.Version.Extension.GetValue("data")?.ToObject<C4RModelItem>();

                if (c4RModelItem != null)
                {
                    c4RModelItem.SetBaseProperties(item);
                    item = c4RModelItem;
                }
            }

            return item;
        }
    }
}
