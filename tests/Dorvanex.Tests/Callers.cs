/*
 * Supplies the host-side types the tests rely on. These are a context type for the root, an
 * application that keeps what Initialize receives, a configuration section whose constants form
 * its default collection, and a metrics log that records the names of counts and timers while
 * ignoring every other kind.
 */
using System.Collections.Generic;
using System.Configuration;
using Autodesk.Dorvanex;
using Autodesk.Dorvanex.Configuration;
using Autodesk.Dorvanex.Diagnostics;
using Unity;
using Xunit;

// ApplicationServices and LogItem.GlobalProperties are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dorvanex.Tests
{
    // What a caller of the library supplies: its context type, application, configuration
    // section and metrics log.

    public class RequestContext : ExecutionContext
    {
        public RequestContext(IUnityContainer container) : base(container) { }
    }

    public class TestApplication : IApplication
    {
        /// <summary>
        /// Public fields let a test compare by reference the context and properties that Initialize
        /// was given.
        /// </summary>
        public IExecutionContext Context;
        public IDictionary<string, object> Properties;

        public void Initialize(IExecutionContext context, IDictionary<string, object> properties)
        {
            Context = context;
            Properties = properties;
        }
    }

    public class ConstantsSection : ConfigurationSection
    {
        /// <summary>
        /// The empty property name with IsDefaultCollection lets the collection's elements sit
        /// directly under the section element, with no wrapping element.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ConstantsElementCollection Constants
        {
            get { return (ConstantsElementCollection)this[""]; }
        }
    }

    public class RecordingMetricsLog : IMetricsLog
    {
        /// <summary>
        /// Only names are kept, in call order, so tests can compare the exact sequence; the values
        /// are discarded.
        /// </summary>
        public readonly List<string> Counts = new List<string>();
        public readonly List<string> Timers = new List<string>();

        public string Namespace { get; set; }

        public void Count(string name, int count = 1) { Counts.Add(name); }

        public void Gauge(string name, int value) { }

        public void Timer(string name, int milliseconds) { Timers.Add(name); }

        /// <summary>
        /// Both Timer overloads add to the same list, so a test sees one entry whichever width the
        /// caller uses.
        /// </summary>
        public void Timer(string name, long milliseconds) { Timers.Add(name); }

        public void Set(string name, int value) { }

        public void Calendargram(string name, string value, string period) { }

        public void Calendargram(string name, int value, string period) { }

        public void Raw(string name, int value, long? epoch = null) { }
    }
}
