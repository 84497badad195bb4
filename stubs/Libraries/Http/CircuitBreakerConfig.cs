// Stand-in for Autodesk.Http (the maker's own package, not available here): circuit breaker settings.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    /// <summary>
    /// The breaker opens when FailureThreshold of the calls within SamplingWindow fail, once at
    /// least MinimumThroughput calls were made, and stays open for DurationOfBreak.
    /// </summary>
    public class CircuitBreakerConfig
    {
        public TimeSpan DurationOfBreak { get; set; }

        public double FailureThreshold { get; set; }

        public int MinimumThroughput { get; set; }

        public string Name { get; set; }

        public TimeSpan SamplingWindow { get; set; }
    }
}
