/*
 * Option classes bound by the client registrations. BareOptions carries only the REST options and
 * pipeline builder that CreateBare needs. SharedOptions adds circuit breaker, retry and OAuth2
 * settings, and ThreeLeggedOptions adds credentials. The registration methods turn these into
 * ClientDefaultsOptions.
 */
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;
using System;

namespace Autodesk.Gateway.Client.Shared
{
    public class BareOptions
    {
        public RestClientOptions RestClientOptions { get; set; }
        public Http.Pipeline.IRestClientPipelineBuilder Builder { get; set; }
    }

    public class SharedOptions
    {
        /// <summary>
        /// Protected, so only subclasses are instantiated. Each instance gets its own breaker
        /// config named from Constants, with a 15 s break and a 13 s sampling window.
        /// </summary>
        protected SharedOptions()
        {
            CircuitBreaker = new CircuitBreakerConfig()
            {
                DurationOfBreak = TimeSpan.FromSeconds(15),
                FailureThreshold = 0.6,
                MinimumThroughput = 16,
                Name = Constants.CircuitBreakerName,
                SamplingWindow = TimeSpan.FromSeconds(13)
            };
        }

        public RestClientOptions RestClientOptions { get; set; }
        public CircuitBreakerConfig CircuitBreaker { get; set; }
        /// <summary>
        /// Only values above 0 are copied into Retry.Retries. The registrations also pass Retries
        /// &gt; 0 as a flag to GetDefaultOptions, so 0 or less sets that flag false.
        /// </summary>
        public int Retries { get; set; } = 3;
        public bool RetryAfter { get; set; } = true;
        /// <summary>
        /// Only the OAuth2 two-legged registration reads this and copies it into
        /// ClientDefaultsOptions.
        /// </summary>
        public PipelineOptions OAuth2Options { get; set; }
    }

    public class ThreeLeggedOptions : SharedOptions
    {
        /// <summary>
        /// The OAuth1 three-legged registration without a signer requires this and its Token to be
        /// non-null, then assigns it to the authorization credentials.
        /// </summary>
        public Credentials Credentials { get; set; }
    }

    public class TwoLeggedOptions : SharedOptions
    { }
}
