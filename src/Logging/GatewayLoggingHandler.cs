/*
 * Pipeline handler that wraps the rest of the REST client pipeline in a logging scope built from
 * the context and times the call. It then logs a single event built from the context and elapsed
 * time: Debug on success, or Error with the exception on failure, after which the original
 * exception is rethrown.
 */
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Logging;
using Microsoft.Extensions.Logging;

namespace Autodesk.Gateway.Client.Logging
{
    public class GatewayLoggingHandler : RestClientPipelineDelegatingHandler
    {
        private readonly ILogger _logger;
        private readonly IContextBuilder _contextBuilder;
        private readonly IEventBuilder _eventBuilder;

        public GatewayLoggingHandler(ILogger logger, IContextBuilder contextBuilder, IEventBuilder eventBuilder)
        {
            Check.IsNotNull(logger, nameof(logger));
            Check.IsNotNull(contextBuilder, nameof(contextBuilder));
            Check.IsNotNull(eventBuilder, nameof(eventBuilder));

            this._logger = logger;
            this._contextBuilder = contextBuilder;
            this._eventBuilder = eventBuilder;
        }

        /// <summary>
        /// Defaults to DefaultContextBuilder and GatewayClientEventBuilder.
        /// </summary>
        public GatewayLoggingHandler(ILogger logger) : this(
            logger,
            new DefaultContextBuilder(),
            new GatewayClientEventBuilder())
        {
        }

        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            var loggingContextMap = _contextBuilder.BuildContext(context);
            // Holding the exception instead of rethrowing in catch lets the timer stop and the
            // event be logged in finally before the exception propagates.
            ExceptionDispatchInfo caughtException = null;

            using (_logger.BeginScope(loggingContextMap))
            {
                try
                {
                    await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
                }
                catch (System.Exception ex)
                {
                    caughtException = ExceptionDispatchInfo.Capture(ex);
                }
                finally
                {
                    stopwatch.Stop();
                    // Built after the call, so the response, when there is one, is already in the
                    // context.
                    var eventMap = _eventBuilder.BuildEvent(context, stopwatch.ElapsedMilliseconds);

                    if (caughtException != null)
                    {
                        _logger.Log(LogLevel.Error, 0, eventMap, caughtException.SourceException, null);
                        // Rethrows the original exception with its stack trace; any exception,
                        // cancellation included, is logged at Error first.
                        caughtException.Throw();
                    }
                    else
                    {
                        _logger.Log(LogLevel.Debug, 0, eventMap, null, null);
                    }
                }
            }
        }
    }
}
