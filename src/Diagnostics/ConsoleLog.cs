using System;
using System.Collections.Generic;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// This implementation of an ILog is essentially the ConsoleLog pattern
    /// </summary>
    public class ConsoleLog : AbstractLog
    {
        /// <summary>
        /// Any level missing from this map is written in the current color, the same as with
        /// useColor off.
        /// </summary>
        private static readonly Dictionary<LogLevel, ConsoleColor> COLORS =
            new Dictionary<LogLevel, ConsoleColor>
            {
                { LogLevel.Fatal, ConsoleColor.Magenta },
                { LogLevel.Error, ConsoleColor.Red },
                { LogLevel.Warn, ConsoleColor.DarkYellow },
                { LogLevel.Info, ConsoleColor.Cyan },
                { LogLevel.Debug, ConsoleColor.DarkGreen }
            };

        private readonly bool useColor;

        /// <summary>
        /// Creates a ConsoleLog, optionally using colors.
        /// </summary>
        /// <param name="name">The name of the log.</param>
        /// <param name="useColor">Whether to use colors or not.</param>
        public ConsoleLog(string name, bool useColor = true) : base(name, null)
        {
            this.useColor = useColor;
        }

        /// <summary>ILog.IsDebugEnabled implementation.</summary>
        public override bool IsDebugEnabled
        {
            // Every level is always enabled, so this log never filters.
            get { return true; }
        }

        /// <summary>ILog.IsInfoEnabled implementation.</summary>
        public override bool IsInfoEnabled
        {
            get { return true; }
        }

        /// <summary>ILog.IsWarnEnabled implementation.</summary>
        public override bool IsWarnEnabled
        {
            get { return true; }
        }

        /// <summary>ILog.IsErrorEnabled implementation.</summary>
        public override bool IsErrorEnabled
        {
            get { return true; }
        }

        /// <summary>ILog.IsFatalEnabled implementation.</summary>
        public override bool IsFatalEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Log implementation.
        /// </summary>
        /// <param name="level">The level at which to write the message.</param>
        /// <param name="message">The message to write.</param>
        /// <param name="e">The exception to write, if any.</param>
        protected override void WriteInternal(LogLevel level, object message, Exception e)
        {
            ConsoleColor newLevelColor;
            if (useColor && COLORS.TryGetValue(level, out newLevelColor))
            {
                // The previous color is saved and restored in finally, so a throw while writing
                // leaves the console color unchanged.
                ConsoleColor currentLevelColor = Console.ForegroundColor;
                try
                {
                    Console.ForegroundColor = newLevelColor;
                    // A null message writes an empty line.
                    Console.Out.WriteLine(message);
                    if (e != null)
                    {
                        Console.Out.WriteLine(ExceptionRenderer.DescribeException(e));
                    }
                }
                finally
                {
                    Console.ForegroundColor = currentLevelColor;
                }
            }
            else
            {
                Console.Out.WriteLine(message);
                if (e != null)
                {
                    Console.Out.WriteLine(ExceptionRenderer.DescribeException(e));
                }
            }
        }
    }
}
