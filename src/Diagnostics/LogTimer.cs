using System;
using System.Diagnostics;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// A timer object that can be used conveniently in a "using" expression to time the duration of a given
    /// code process. Upon Dispose, the LogTimer will automatically stop, record and reset for reuse.
    /// </summary>
    public class LogTimer : IDisposable
    {
        /// <summary>
        /// Creates a log timer that will record durations to the specified log item with the given key.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="key">The key.</param>
        public LogTimer(LogItem item, string key) : this(item, key, null, null) {}

        /// <summary>
        /// Creates a log timer that will record durations to the specified log item with a "duration" key.
        /// </summary>
        /// <param name="item">The item.</param>
        public LogTimer(LogItem item) : this(item, BaseFacet.Duration) {}

        /// <summary>
        /// Creates a log timer that will record durations to the specified logs and the specified names.
        /// </summary>
        /// <param name="metricsLog">The metrics log.</param>
        /// <param name="metricName">Name of the metric.</param>
        public LogTimer(IMetricsLog metricsLog, string metricName)
            : this(null, null, metricsLog, metricName) {}

        /// <summary>
        /// Creates a log timer that will record durations to the specified log item and metrics logger with the
        /// specified names.
        /// </summary>
        /// <param name="item">The log item to record to. Must be at least an "analytics record."</param>
        /// <param name="key">The key to record to in the item.</param>
        /// <param name="metrics">The metrics logger to record to.</param>
        /// <param name="metricName">The name of the metric to record the duration as.</param>
        public LogTimer(LogItem item, string key, IMetricsLog metrics, string metricName)
        {
            // Either the item or the metrics log may be null, and Record skips whichever is
            // absent. When an item is given, key must be non-null, because Record uses it as a
            // dictionary key.
            _item = item;
            _key = key;
            _metrics = metrics;
            _metricName = metricName;
        }

        // Timing runs from construction, so a timer disposed by a "using" block without a Start
        // call still records the block; Start on a running timer changes nothing.
        private Stopwatch _sw = Stopwatch.StartNew();
        private string _metricName;
        private IMetricsLog _metrics;
        private LogItem _item;
        private string _key;
        private bool _alreadyRecorded = false;

        /// <summary>
        /// Returns a <see cref="System.TimeSpan" /> of the elapsed time recorded.
        /// </summary>
        /// <value>The <see cref="System.TimeSpan" /> elapsed.</value>
        public TimeSpan Elapsed
        {
            get { return _sw.Elapsed; }
        }

        /// <summary>
        /// Returns the elapsed time recorded in milliseconds.
        /// </summary>
        /// <value>The milliseconds.</value>
        public long ElapsedMilliseconds
        {
            get { return _sw.ElapsedMilliseconds; }
        }

        /// <summary>
        /// Starts timing.
        /// </summary>
        public void Start()
        {
            _sw.Start();
        }

        /// <summary>
        /// Stops timing.
        /// </summary>
        public void Stop()
        {
            _sw.Stop();
        }

        /// <summary>
        /// Records the duration to the log and metrics log items or logs.
        /// </summary>
        public void Record()
        {
            // This records at most once until Reset, so Dispose after an explicit Record does not
            // write a second time.
            if (_alreadyRecorded) return;
            // The value is the elapsed time so far. If the stopwatch is still running, a later
            // Record would differ, but it is blocked by the flag.
            if (_item != null) _item.Properties[_key] = _sw.ElapsedMilliseconds;
            if (_metrics != null) _metrics.Timer(_metricName, _sw.ElapsedMilliseconds);
            _alreadyRecorded = true;
        }

        /// <summary>
        /// Resets the timer. Does not remove configured log item or logs.
        /// </summary>
        public void Reset()
        {
            // This clears the elapsed time but does not restart timing. Call Start again before
            // the next measurement.
            _sw.Reset();
            _alreadyRecorded = false;
        }

        // Utilizes the using statement to provide an easy syntax to record the amount of time
        // it takes to have something executed...
        #region IDisposable Members

        public void Dispose()
        {
            // Stopping before recording fixes the measured span at disposal time.
            _sw.Stop();
            Record();
            // There is no finalizer, so this call has no effect.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
