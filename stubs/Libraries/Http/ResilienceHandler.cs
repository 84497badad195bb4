// Stand-in for Autodesk.Http (the maker's own package, not available here): retries and circuit breaker, on Polly.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Polly;
using Polly.CircuitBreaker;
using Polly.Retry;

namespace Autodesk.Http
{
    /// <summary>
    /// Runs the rest of the pipeline under the client's retry and circuit breaker; a transient
    /// failure (no answer, 408, 429 or 5xx) is tried again with a fresh copy of the request.
    /// </summary>
    internal class ResilienceHandler : RestClientPipelineDelegatingHandler
    {
        private readonly ResiliencePipeline _pipeline;

        public ResilienceHandler(ClientDefaultsOptions options)
        {
            var transient = new PredicateBuilder().Handle<HttpRequestException>(e => e.StatusCode == null
                || e.StatusCode == HttpStatusCode.RequestTimeout
                || e.StatusCode == HttpStatusCode.TooManyRequests
                || (int)e.StatusCode >= 500);
            var builder = new ResiliencePipelineBuilder();

            if (options.Retry != null && options.Retry.Retries > 0)
            {
                builder.AddRetry(new RetryStrategyOptions
                {
                    ShouldHandle = transient,
                    MaxRetryAttempts = options.Retry.Retries,
                    BackoffType = DelayBackoffType.Exponential,
                    Delay = TimeSpan.FromMilliseconds(200),
                    DelayGenerator = args => new ValueTask<TimeSpan?>(
                        options.RetryAfter ? (args.Outcome.Exception as RestResponseException)?.RetryAfter : null)
                });
            }

            if (options.CircuitBreaker != null)
            {
                builder.AddCircuitBreaker(new CircuitBreakerStrategyOptions
                {
                    Name = options.CircuitBreaker.Name,
                    ShouldHandle = transient,
                    FailureRatio = options.CircuitBreaker.FailureThreshold,
                    MinimumThroughput = options.CircuitBreaker.MinimumThroughput,
                    SamplingDuration = options.CircuitBreaker.SamplingWindow,
                    BreakDuration = options.CircuitBreaker.DurationOfBreak
                });
            }

            _pipeline = builder.Build();
        }

        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var clientContext = (RestClientContext)context;
            int position = clientContext.Position;
            bool firstTry = true;

            await _pipeline.ExecuteAsync(async token =>
            {
                if (!firstTry)
                {
                    clientContext.Restart(position);
                }

                firstTry = false;
                await base.InvokeAsync(clientContext, token).ConfigureAwait(false);
            }, cancellationToken).ConfigureAwait(false);
        }
    }
}
