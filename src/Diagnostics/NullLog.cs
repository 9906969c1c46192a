/*
 * A logger that keeps a name but produces no output: each of the five enabled flags returns false,
 * and the WriteInternal override has an empty body.
 */
using System;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// An ILog with every level disabled, so nothing is written.
    /// </summary>
    public class NullLog : AbstractLog
    {
        public NullLog() { }

        public NullLog(string name) : base(name) { }

        public override bool IsDebugEnabled
        {
            get { return false; }
        }

        public override bool IsInfoEnabled
        {
            get { return false; }
        }

        public override bool IsWarnEnabled
        {
            get { return false; }
        }

        public override bool IsErrorEnabled
        {
            get { return false; }
        }

        public override bool IsFatalEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Any call that reaches this override is dropped, whatever its level, message or
        /// exception.
        /// </summary>
        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
        }
    }
}
