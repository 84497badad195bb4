/*
 * Folder record keyed by URN, with its names, an object count, and who created and last modified
 * it and when.
 */
using System;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Folder: UrnEntity
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public int ObjectCount { get; set; }
        public string CreateUserId { get; set; }

        public string LastModifiedUserId { get; set; }
        public DateTime LastModifiedTime { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
