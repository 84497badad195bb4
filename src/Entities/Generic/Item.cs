/*
 * Generic item entity that takes its identity from UrnEntity, so setting Id also fills UrnId. Tip
 * holds a urn-identified entry with a Version, and PathInProject may have no value.
 */
using System;

using Autodesk.Extensions;

using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Item : UrnEntity
    {
        /// <example>
        ///     Single-Family.rvt
        /// </example>
        public string DisplayName { get; set; }

        public string CreateUserId { get; set; }

        public string LastModifiedUserId { get; set; }

        public DateTime LastModifiedTime { get; set; }

        public DateTime CreateTime { get; set; }

        public Tip Tip { get; set; }

        public Extension Extension { get; set; }

        /// <example>
        ///     In children of `Revit Server/Project A`
        /// </example>
        public Maybe<string> PathInProject { get; set; }
    }
}
