/*
 * Carries a single type string describing an extension.
 */
using System;

namespace Autodesk.Gateway.Client.Entities.Generic
{
    public class Extension
    {
        public string Type { get; set; }
    }
}
