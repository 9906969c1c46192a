/*
 * A metrics log that discards every count, gauge, timer, set, calendargram and raw value.
 * InitializeDiagnostics registers it as the default IMetricsLog, and the obsolete named
 * GetMetricsLogger returns a new one when resolution throws.
 */
using System;

namespace Autodesk.Dorvanex.Diagnostics
{
    public class NullMetricsLog : IMetricsLog, IDisposable
    {
        /// <summary>
        /// One shared instance is enough because the class holds no state.
        /// </summary>
        public static readonly NullMetricsLog Log = new NullMetricsLog();

        public string Namespace
        {
            // Reports the runtime type name and ignores assignments.
            get { return GetType().Name; }
            set { }
        }

        public void Count(string name, int count = 1)
        {
        }

        public void Gauge(string name, int value)
        {
        }

        public void Timer(string name, int milliseconds)
        {
        }

        public void Timer(string name, long milliseconds)
        {
        }

        public void Set(string name, int value)
        {
        }

        public void Calendargram(string name, string value, string period)
        {
        }

        public void Calendargram(string name, int value, string period)
        {
        }

        public void Raw(string name, int value, long? epoch = null)
        {
        }

        public void Dispose()
        {
        }
    }
}
