/*
 * Tip entity: a urn-identified entry that holds a type and a Version.
 */
#pragma warning disable 1591

using System;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Tip : UrnEntity
    {
        public string Type { get; set; }

        public Version Version { get; set; }
    }
}
