/*
 * Checks the diagnostics helpers through their observable output. It covers exception descriptions
 * with nested and aggregated inner exceptions, console log lines, the loggers and metrics log a
 * context resolves, circuit-breaker counter names, and timers that write durations into log items
 * and metric timers. Console output is captured by swapping Console.Out and restoring it in
 * finally. The timer and metrics tests run in disposable child contexts, so what they register and
 * write stays off the root.
 */
using System;
using System.IO;
using Autodesk.Dorvanex;
using Autodesk.Dorvanex.Diagnostics;
using Unity;
using Xunit;

namespace Dorvanex.Tests
{
    public class DiagnosticsTests
    {
        /// <summary>
        /// Throwing and catching gives the exception a stack trace and a source, which an exception
        /// only created with new lacks; the "from Dorvanex.Tests" and "   at " assertions depend on
        /// this.
        /// </summary>
        private static Exception Thrown(Func<Exception> create)
        {
            try
            {
                throw create();
            }
            catch (Exception e)
            {
                return e;
            }
        }

        [Fact]
        public void DescribeException_RendersInnerExceptionsIndentedByLevel()
        {
            // The inner exception is thrown too, so it has its own source; the aggregate's inner
            // exceptions are never thrown and render as "<no source>".
            var nested = Thrown(() => new InvalidOperationException("outer", Thrown(() => new ArgumentException("inner", "id"))));
            var aggregate = new AggregateException(new FormatException("first"), new TimeoutException("second"));

            var text = nested.DescribeException();
            var aggregateText = aggregate.DescribeException();

            // Expected shape: the type name, the message, "from" and the source, then the stack
            // trace starting on the next line.
            Assert.StartsWith("InvalidOperationException: outer from Dorvanex.Tests" + Environment.NewLine + "   at ", text);
            // An inner exception is labelled "Inner" and indented by a tab at the first level;
            // ArgumentException's message already carries the parameter suffix.
            Assert.Contains(Environment.NewLine + "\tInner ArgumentException: inner (Parameter 'id') from Dorvanex.Tests", text);
            // Extra public properties such as ParamName are listed as "Name: value" lines.
            Assert.Contains(Environment.NewLine + "\tParamName: id", text);
            Assert.Contains("Inner exceptions:" + Environment.NewLine + "\tInner FormatException: first from <no source>", aggregateText);
            Assert.Contains("\tInner TimeoutException: second from <no source>", aggregateText);
            // Self returns the exception itself, so this only passes if describing a property that
            // points back at its own exception ends and lists it as "Self:".
            Assert.Contains(Environment.NewLine + "Self:", new LoopException().DescribeException());
        }

        private class LoopException : Exception
        {
            public LoopException Self => this;
        }

        [Fact]
        public void ConsoleLog_WritesEveryLevelWithRenderedException()
        {
            var log = new ConsoleLog("console", false);
            var original = Console.Out;
            var output = new StringWriter();
            // Output is redirected only inside try, and the finally block restores the writer even
            // if a log call throws, so later tests write to the real console.
            Console.SetOut(output);
            try
            {
                log.Debug("debug");
                log.InfoFormat("info {0}", 1);
                log.WarnFormat("warn {0} {1}", 1, 2);
                log.ErrorFormat(null, "error {0}", 3);
                log.Fatal("fatal", new InvalidOperationException("broken"));
            }
            finally
            {
                Console.SetOut(original);
            }

            var lines = output.ToString().Split(Environment.NewLine);
            // Each level writes only the formatted message, with no level or name prefix; the null
            // provider given to ErrorFormat still formats "error {0}" as "error 3".
            Assert.Equal(new[] { "debug", "info 1", "warn 1 2", "error 3", "fatal" }, lines[..5]);
            // The exception passed to Fatal is rendered on the line after its message, in the
            // DescribeException form; it was never thrown, hence "<no source>".
            Assert.StartsWith("InvalidOperationException: broken from <no source>", lines[5]);
        }

        [Fact]
        public void GetLogger_AnswersWithTheNoOpLogAndRefusesANullType()
        {
            var context = ApplicationServices.Context;

            // All four loggers come back as NullLog here, yet each name still follows the
            // argument: the string itself, or the type's full name.
            Assert.IsType<NullLog>(context.GetLogger());
            Assert.IsType<NullLog>(context.GetLogger("orders"));
            Assert.IsType<NullLog>(context.GetLogger(typeof(DiagnosticsTests)));
            Assert.IsType<NullLog>(context.GetAnalyticsLogger());
            Assert.Equal("orders", context.GetLogger("orders").Name);
            Assert.Equal(typeof(DiagnosticsTests).FullName, context.GetLogger(typeof(DiagnosticsTests)).Name);
            // A null Type throws ArgumentNullException instead of producing a logger.
            Assert.Throws<ArgumentNullException>(() => context.GetLogger((Type)null));
        }

        [Fact]
        public void GetMetricsLogger_IsNullUntilTheHostRegistersItsOwn()
        {
            using (var context = ApplicationServices.Context.CreateChildContext())
            {
                // Before any registration the context hands back a NullMetricsLog, not null.
                Assert.IsType<NullMetricsLog>(context.GetMetricsLogger());
                var metrics = new RecordingMetricsLog();
                context.Container.RegisterInstance<IMetricsLog>(metrics);

                // Once registered in the child container, that same instance is returned.
                Assert.Same(metrics, context.GetMetricsLogger());
#pragma warning disable CS0618
                // CS0618 is the obsolete-member warning, suppressed just for this call; a name
                // that has nothing registered still yields NullMetricsLog.
                Assert.IsType<NullMetricsLog>(context.GetMetricsLogger("unregistered"));
#pragma warning restore CS0618
                // The metadata name defaults to "dorvanex", and its setter throws on a
                // whitespace-only name.
                Assert.Equal("dorvanex", context.GetMetricsMetadata().Name);
                Assert.Throws<ArgumentException>(() => context.GetMetricsMetadata().Name = " ");
            }
        }

        [Fact]
        public void CircuitBreakerExtensions_CountEachEventUnderTheCircuit()
        {
            var metrics = new RecordingMetricsLog();

            // Each helper adds one count named circuit + ".circuit." + event: true maps to
            // "success", false to "fail", and the other three name their event.
            metrics.CountCircuitOutcome("db", true);
            metrics.CountCircuitOutcome("db", false);
            metrics.CountCircuitHalfOpen("db");
            metrics.CountCircuitReset("db");
            metrics.CountCircuitBroken("db");

            Assert.Equal(new[] { "db.circuit.success", "db.circuit.fail", "db.circuit.halfopen", "db.circuit.reset", "db.circuit.break" },
                metrics.Counts);
        }

        [Fact]
        public void StartTimer_RecordsToTheItemKeyAndTheMetricsTimer()
        {
            using (var context = ApplicationServices.Context.CreateChildContext())
            {
                var item = new LogItem();
                var metrics = new RecordingMetricsLog();

                // The bare timer writes Duration to the context's own log item; a key renames the
                // item property; a metrics log adds a timer under the metric name.
                using (context.StartTimer()) { }
                using (context.StartTimer(item, "lookup")) { }
                using (context.StartTimer(metrics, "alone")) { }
                using (context.StartTimer(item, metrics, "paired")) { }
                // Given both a key and a metric name, the item gets "keyed" and the metrics log
                // gets "both".
                using (context.StartTimer(item, "keyed", metrics, "both")) { }
                // This LogTimer is never started, yet after a 5 ms sleep it records more than zero
                // on Dispose, so creating it alone starts the clock.
                using (new LogTimer(item, "unstarted")) { System.Threading.Thread.Sleep(5); }

                Assert.IsType<long>(context.GetLogItem().Properties[BaseFacet.Duration]);
                Assert.IsType<long>(item.Properties["lookup"]);
                // The "paired" call gave no item key, so it wrote Duration to item while "paired"
                // went to the metrics log.
                Assert.IsType<long>(item.Properties[BaseFacet.Duration]);
                Assert.IsType<long>(item.Properties["keyed"]);
                Assert.True((long)item.Properties["unstarted"] > 0);
                // Only the three calls given a metrics log reach it, in call order.
                Assert.Equal(new[] { "alone", "paired", "both" }, metrics.Timers);
                // A null item, a whitespace key and a null metrics log are each refused before any
                // timer starts.
                Assert.Throws<ArgumentNullException>(() => context.StartTimer((LogItem)null));
                Assert.Throws<ArgumentException>(() => context.StartTimer(item, " "));
                Assert.Throws<ArgumentNullException>(() => context.StartTimer((IMetricsLog)null, "metric"));
            }
        }

        [Fact]
        public void Record_WritesOnceUntilReset()
        {
            var item = new LogItem();
            var timer = new LogTimer(item, "step");
            timer.Start();

            // Record writes the elapsed time once; the later Dispose does not overwrite the -1
            // planted after it.
            timer.Record();
            item.Properties["step"] = -1L;
            timer.Dispose();
            Assert.Equal(-1L, item.Properties["step"]);

            // Reset clears the recorded state and the elapsed time, so the next Record writes
            // again, and with no Start it writes 0.
            timer.Reset();
            timer.Record();
            Assert.Equal(0L, item.Properties["step"]);
        }
    }
}
