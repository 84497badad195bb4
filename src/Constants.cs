/*
 * Holds the circuit breaker name; nameof yields the string "Gateway".
 */
namespace Autodesk.Gateway.Client
{
    public class Constants
    {
        public static string CircuitBreakerName = nameof(Gateway);

    }
}
