/*
 * Three-legged options for jobs clients that add DesktopTokenProvider, an async callback taking a
 * cancellation token and yielding a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Gateway.Client.Shared;

namespace Autodesk.Gateway.Client.Jobs
{
    public class JobsThreeLeggedOptions : ThreeLeggedOptions
    {
        public Func<CancellationToken, Task<string>> DesktopTokenProvider { get; set; }
    }
}
