/*
 * Plain data holder for a project: a Guid id, version, name and its external services.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Gateway.Client.Management
{
    public class Project
    {
        public Guid Id { get; set; }

        public ProjectVersion Version { get; set; }

        public string Name { get; set; }

        public IEnumerable<ExternalService> ExternalServices { get; set; }
    }
}
