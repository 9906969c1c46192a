namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Each method counts one metric named after the circuit. For example, circuit "db" failing
    /// gives "db.circuit.fail". A null circuit name formats as empty, giving ".circuit.fail".
    /// </summary>
    public static class IMetricsLogCircuitBreakerExtensions
    {
        /// <summary>
        /// Counts the outcome of a call through a circuit breaker.
        /// 
        /// Records the event as:
        /// {circuit name}.circuit.success 
        /// or
        /// {circuit name}.circuit.fail
        /// </summary>
        /// <param name="item">The metrics log item.</param>
        /// <param name="circuitName">Name of the circuit.</param>
        /// <param name="success">if set to <c>true</c> [success].</param>
        public static void CountCircuitOutcome(this IMetricsLog item, string circuitName, bool success)
        {
            item.Count(string.Format(success ? "{0}.circuit.success" : "{0}.circuit.fail", circuitName));
        }

        /// <summary>
        /// Counts the moment a circuit switches to a half-open state.
        /// </summary>
        /// <param name="item">The metrics log item.</param>
        /// <param name="circuitName">Name of the circuit.</param>
        public static void CountCircuitHalfOpen(this IMetricsLog item, string circuitName)
        {
            item.Count(string.Format("{0}.circuit.halfopen", circuitName));
        }

        /// <summary>
        /// Counts the moment a circuit switches to a reset state.
        /// </summary>
        /// <param name="item">The metrics log item.</param>
        /// <param name="circuitName">Name of the circuit.</param>
        public static void CountCircuitReset(this IMetricsLog item, string circuitName)
        {
            item.Count(string.Format("{0}.circuit.reset", circuitName));
        }

        /// <summary>
        /// Counts the moment a circuit switches to a broken state.
        /// </summary>
        /// <param name="item">The metrics log item.</param>
        /// <param name="circuitName">Name of the circuit.</param>
        public static void CountCircuitBroken(this IMetricsLog item, string circuitName)
        {
            // The suffix is "break", not "broken". Dashboards that match on it depend on this
            // exact string.
            item.Count(string.Format("{0}.circuit.break", circuitName));
        }
    }
}
