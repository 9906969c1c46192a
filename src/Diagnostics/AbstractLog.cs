using System;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Defines a bare-bones ILog that allows most methods to be implementation-free after overriding the required
    /// *Enabled properties and WriteInternal.
    /// </summary>
    public abstract class AbstractLog : ILog
    {
        /// <summary>
        /// Fixed at construction; every level method routes through this after its enabled check.
        /// </summary>
        private readonly Action<LogLevel, object, Exception> write;

        /// <summary>ILog.Name implementation.</summary>
        public string Name { get; private set; }

        /// <summary>ILog.IsDebugEnabled implementation.</summary>
        public abstract bool IsDebugEnabled { get; }
        /// <summary>ILog.IsInfoEnabled implementation.</summary>
        public abstract bool IsInfoEnabled { get; }
        /// <summary>ILog.IsWarnEnabled implementation.</summary>
        public abstract bool IsWarnEnabled { get; }
        /// <summary>ILog.IsErrorEnabled implementation.</summary>
        public abstract bool IsErrorEnabled { get; }
        /// <summary>ILog.IsFatalEnabled implementation.</summary>
        public abstract bool IsFatalEnabled { get; }

        /// <summary>
        /// Creates an AbstractLog with an optional <paramref name="name"/> and optional <paramref name="writeHandler"/>.
        /// For the best results create the writeHandler as an anonymous function and allow arguments to be moved to a closure.
        /// </summary>
        /// <param name="name">The optional name of the log.</param>
        /// <param name="writeHandler">The optional write handler, otherwise WriteInternal will be used.</param>
        protected AbstractLog(string name = null, Action<LogLevel, object, Exception> writeHandler = null)
        {
            Name = name;
            // WriteInternal is bound here, so a subclass override is used even though it runs
            // before the subclass constructor body.
            write = writeHandler ?? WriteInternal;
        }


        #region ILog Implementation

        /// <summary>ILog.Debug(object message) implementation.</summary>
        public virtual void Debug(object message)
        {
            if (IsDebugEnabled)
                write(LogLevel.Debug, message, null);
        }

        /// <summary>ILog.Debug(object message, Exception exception) implementation.</summary>
        public virtual void Debug(object message, Exception exception)
        {
            if (IsDebugEnabled)
                write(LogLevel.Debug, message, exception);
        }

        /// <summary>ILog.DebugFormat(IFormatProvider formatProvider, string format, params object[] args) implementation.</summary>
        public virtual void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            // The format string is only built when the level is enabled, so disabled levels cost
            // no formatting.
            if (IsDebugEnabled)
                write(LogLevel.Debug, string.Format(formatProvider, format, args), null);
        }

        /// <summary>ILog.DebugFormat(string format, object arg0, object arg1, object arg2) implementation.</summary>
        public virtual void DebugFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsDebugEnabled)
                write(LogLevel.Debug, string.Format(null, format, arg0, arg1, arg2), null);
        }

        /// <summary>ILog.DebugFormat(string format, object arg0, object arg1) implementation.</summary>
        public virtual void DebugFormat(string format, object arg0, object arg1)
        {
            if (IsDebugEnabled)
                write(LogLevel.Debug, string.Format(null, format, arg0, arg1), null);
        }

        /// <summary>ILog.DebugFormat(string format, object arg0) implementation.</summary>
        public virtual void DebugFormat(string format, object arg0)
        {
            if (IsDebugEnabled)
                write(LogLevel.Debug, string.Format(null, format, arg0), null);
        }

        /// <summary>ILog.DebugFormat(string format, params object[] args) implementation.</summary>
        public virtual void DebugFormat(string format, params object[] args)
        {
            if (IsDebugEnabled)
                write(LogLevel.Debug, string.Format(null, format, args), null);
        }

        /// <summary>ILog.Info(object message) implementation.</summary>
        public virtual void Info(object message)
        {
            if (IsInfoEnabled)
                write(LogLevel.Info, message, null);
        }

        /// <summary>ILog.Info(object message, Exception exception) implementation.</summary>
        public virtual void Info(object message, Exception exception)
        {
            if (IsInfoEnabled)
                write(LogLevel.Info, message, exception);
        }

        /// <summary>ILog.InfoFormat(IFormatProvider formatProvider, string format, params object[] args) implementation.</summary>
        public virtual void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            if (IsInfoEnabled)
                write(LogLevel.Info, string.Format(formatProvider, format, args), null);
        }

        /// <summary>ILog.InfoFormat(string format, params object[] args) implementation.</summary>
        public virtual void InfoFormat(string format, params object[] args)
        {
            if (IsInfoEnabled)
                write(LogLevel.Info, string.Format(null, format, args), null);
        }

        /// <summary>ILog.InfoFormat(string format, object arg0, object arg1, object arg2) implementation.</summary>
        public void InfoFormat(string format, object arg0, object arg1, object arg2)
        {
            // Not virtual, unlike the params overloads, so subclasses cannot change these
            // fixed-argument forms.
            if (IsInfoEnabled)
                write(LogLevel.Info, string.Format(null, format, arg0, arg1, arg2), null);
        }

        /// <summary>ILog.InfoFormat(string format, object arg0, object arg1) implementation.</summary>
        public void InfoFormat(string format, object arg0, object arg1)
        {
            if (IsInfoEnabled)
                write(LogLevel.Info, string.Format(null, format, arg0, arg1), null);
        }

        /// <summary>ILog.InfoFormat(string format, object arg0) implementation.</summary>
        public void InfoFormat(string format, object arg0)
        {
            if (IsInfoEnabled)
                write(LogLevel.Info, string.Format(null, format, arg0), null);
        }

        /// <summary>ILog.Warn(object message) implementation.</summary>
        public virtual void Warn(object message)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, message, null);
        }

        /// <summary>ILog.Warn(object message, Exception exception) implementation.</summary>
        public virtual void Warn(object message, Exception exception)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, message, exception);
        }

        /// <summary>ILog.WarnFormat(IFormatProvider formatProvider, string format, params object[] args) implementation.</summary>
        public virtual void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, string.Format(formatProvider, format, args), null);
        }

        /// <summary>ILog.WarnFormat(string format, params object[] args) implementation.</summary>
        public virtual void WarnFormat(string format, params object[] args)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, string.Format(null, format, args), null);
        }

        /// <summary>ILog.WarnFormat(string format, object arg0, object arg1, object arg2) implementation.</summary>
        public void WarnFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, string.Format(null, format, arg0, arg1, arg2), null);
        }

        /// <summary>ILog.WarnFormat(string format, object arg0, object arg1) implementation.</summary>
        public void WarnFormat(string format, object arg0, object arg1)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, string.Format(null, format, arg0, arg1), null);
        }

        /// <summary>ILog.WarnFormat(string format, object arg0) implementation.</summary>
        public void WarnFormat(string format, object arg0)
        {
            if (IsWarnEnabled)
                write(LogLevel.Warn, string.Format(null, format, arg0), null);
        }

        /// <summary>ILog.Error(object message) implementation.</summary>
        public virtual void Error(object message)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, message, null);
        }

        /// <summary>ILog.Error(object message, Exception exception) implementation.</summary>
        public virtual void Error(object message, Exception exception)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, message, exception);
        }

        /// <summary>ILog.ErrorFormat(IFormatProvider formatProvider, string format, params object[] args) implementation.</summary>
        public virtual void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, string.Format(formatProvider, format, args), null);
        }

        /// <summary>ILog.ErrorFormat(string format, params object[] args) implementation.</summary>
        public virtual void ErrorFormat(string format, params object[] args)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, string.Format(null, format, args), null);
        }

        /// <summary>ILog.ErrorFormat(string format, object arg0) implementation.</summary>
        public void ErrorFormat(string format, object arg0)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, string.Format(null, format, arg0), null);
        }

        /// <summary>ILog.ErrorFormat(string format, object arg0, object arg1) implementation.</summary>
        public void ErrorFormat(string format, object arg0, object arg1)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, string.Format(null, format, arg0, arg1), null);
        }

        /// <summary>ILog.ErrorFormat(string format, object arg0, object arg1, object arg2) implementation.</summary>
        public void ErrorFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsErrorEnabled)
                write(LogLevel.Error, string.Format(null, format, arg0, arg1, arg2), null);
        }

        /// <summary>ILog.Fatal(object message) implementation.</summary>
        public virtual void Fatal(object message)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, message, null);
        }

        /// <summary>ILog.Fatal(object message, Exception exception) implementation.</summary>
        public virtual void Fatal(object message, Exception exception)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, message, exception);
        }

        /// <summary>ILog.FatalFormat(IFormatProvider formatProvider, string format, params object[] args) implementation.</summary>
        public virtual void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, string.Format(formatProvider, format, args), null);
        }

        /// <summary>ILog.FatalFormat(string format, params object[] args) implementation.</summary>
        public virtual void FatalFormat(string format, params object[] args)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, string.Format(null, format, args), null);
        }

        /// <summary>ILog.FatalFormat(string format, object arg0, object arg1, object arg2) implementation.</summary>
        public void FatalFormat(string format, object arg0, object arg1, object arg2)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, string.Format(null, format, arg0, arg1, arg2), null);
        }

        /// <summary>ILog.FatalFormat(string format, object arg0, object arg1) implementation.</summary>
        public void FatalFormat(string format, object arg0, object arg1)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, string.Format(null, format, arg0, arg1), null);
        }

        /// <summary>ILog.FatalFormat(string format, object arg0) implementation.</summary>
        public void FatalFormat(string format, object arg0)
        {
            if (IsFatalEnabled)
                write(LogLevel.Fatal, string.Format(null, format, arg0), null);
        }

        #endregion

        /// <summary>
        /// Base log implementation. Needs to be overridden.
        /// </summary>
        /// <param name="level">The level at which to write the message.</param>
        /// <param name="message">The message to write.</param>
        /// <param name="exception">The exception to write, if any.</param>
        protected abstract void WriteInternal(LogLevel level, object message, Exception exception);
    }
}
