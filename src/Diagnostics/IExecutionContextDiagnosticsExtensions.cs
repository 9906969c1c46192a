using System;
using System.Linq;
using Autodesk.Dorvanex;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Extension methods that register and resolve the per-context logging objects in the context's
    /// Unity container. InitializeDiagnostics must run on a context before any of the other methods
    /// here can resolve from it.
    /// </summary>
    public static class IExecutionContextDiagnosticsExtensions
    {
        /// <summary>
        /// The properties which are inherited by the new log items from the analytics items.
        /// These should be properties that are set at the base of a request and which transcend other
        /// requests as they are internal requests to the base request.
        /// </summary>
        private static readonly string[] InheritedFacetProperties =
            {
                BaseFacet.ConsumerSource, BaseFacet.ContextCall, BaseFacet.ContextIdentity, BaseFacet.ContextSession,
                BaseFacet.ContextTenant, BaseFacet.ContextUser, BaseFacet.OriginServer, BaseFacet.SourceService,
                BaseFacet.ContextJob, BaseFacet.CorrelationId
            };

        /// <summary>
        /// The analytics log item and the analytics logger are both registered under this name, so
        /// one name keys two different types.
        /// </summary>
        private const string AnalyticsName = "DorvanexAnalytics";
        /// <summary>
        /// This name is shared by the per-context diagnostic log item and the inheritance walk,
        /// which resolves the item under this name in every ancestor container.
        /// </summary>
        private const string DiagnosticName = "DorvanexDiagnostic";

        /// <summary>
        /// Initializes the diagnostic related  types objects in the context's unity container.
        /// </summary>
        /// <param name="context">The base context.</param>
        internal static void InitializeDiagnostics(this IExecutionContext context)
        {
            IUnityContainer container = context.Container;
            // A hierarchical lifetime gives each child container its own analytics item, so a
            // child request never writes into its parent's item.
            container.RegisterType<LogItem>(AnalyticsName, new HierarchicalLifetimeManager());
            // This is also hierarchical, so each context in the parent chain holds a distinct
            // diagnostic item for AssignInheritedProperties to read.
            container.RegisterType<LogItem>(DiagnosticName, new HierarchicalLifetimeManager());
            // An unnamed registration with no lifetime manager gives a fresh item on every
            // resolve, which is what GetNewLogItem depends on.
            container.RegisterType<LogItem>();
            // The metrics log is one instance per registering container and starts as a no-op. A
            // host may register a real implementation later to replace it.
            container.RegisterType<IMetricsLog, NullMetricsLog>(new ContainerControlledLifetimeManager());
            // InjectionConstructor with no arguments makes Unity use the parameterless NullLog
            // constructor.
            container.RegisterType<ILog, NullLog>(AnalyticsName, new ContainerControlledLifetimeManager(),
                new InjectionConstructor());
            container.RegisterType<ILog, NullLog>("DorvanexDiagnostics", new ContainerControlledLifetimeManager(),
                new InjectionConstructor());
            // Named loggers pass their name in through a ParameterOverride, so the constructor
            // parameter named "name" must keep that exact name. Each call builds its own logger,
            // so every name is kept.
            container.RegisterType<ILog, NullLog>("DorvanexNamed", new InjectionConstructor(typeof(string)));
            container.RegisterType<IMetricsMetadata, MetricsMetadata>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// This walks from the context up through each parent and copies the inherited facet keys
        /// the item does not already have. The nearest ancestor wins, because a key is skipped once
        /// it is set. Keys already on the item are never overwritten.
        /// </summary>
        private static void AssignInheritedProperties(IExecutionContext context, LogItem item)
        {
            for (var ancestor = context; ancestor != null; ancestor = ancestor.Parent)
            {
                // The first ancestor is the context itself. When called from GetLogItem,
                // currentItem is therefore the same object as item, and that first pass copies
                // nothing.
                var currentItem = ancestor.Container.Resolve<LogItem>(DiagnosticName);
                foreach (
                    var p in
                        InheritedFacetProperties.Where(p => !item.Properties.ContainsKey(p))
                            .Where(p => currentItem.Properties.ContainsKey(p)))
                {
                    // Writing straight into Properties skips SetProperty's "N.A" substitution, so
                    // the value is copied exactly as the ancestor stored it.
                    item.Properties[p] = currentItem.Properties[p];
                }
            }
        }

        /// <summary>
        /// Gets the "analytics" <see cref="LogItem"/> from the execution context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static LogItem GetAnalyticsLogItem(this IExecutionContext context)
        {
            return context.Container.Resolve<LogItem>(AnalyticsName);
        }

        public static ILog GetAnalyticsLogger(this IExecutionContext context)
        {
            return context.Container.Resolve<ILog>(AnalyticsName);
        }

        /// <summary>
        /// Gets the "diagnostic" log item from a context and assigns any inherited properties from the context's parent.
        /// WARNING: Do not use when you want to create or set other log items, as it will cause inheritance to collide.
        /// Use "GetNewLogItem" in this case.
        /// Example: A web service calls sensor service. When the web service sets its own log item, it sets it from a generic
        /// "GetLogItem" call, and will automatically get any properties inherited (like context-call). If the web service instead
        /// wants to create a <see cref="CachingFacet"/> on the sensor facet, using "GetLogItem" would inherit those same
        /// properties that have already been set by "GetLogItem" in the parent context, and would lead to inheritance
        /// collisions, causing the inherited properties to be mixed up between facets.
        /// In this case, <see cref="GetNewLogItem"/> should be used. See also its inverse list: <see cref="InheritedFacetProperties"/>.
        /// </summary>
        /// <param name="context">The execution context.</param>
        /// <returns></returns>
        public static LogItem GetLogItem(this IExecutionContext context)
        {
            // Every call resolves the same diagnostic item for this context, so repeated calls run
            // the inheritance again on an item that is already filled. That is harmless, because
            // existing keys are kept.
            var item = context.Container.Resolve<LogItem>(DiagnosticName);
            AssignInheritedProperties(context, item);
            return item;
        }

        /// <summary>
        /// Gets a new log item from a context, assigning any inherited log item properties from the context's parents.
        /// NOTE: Only use this call when you want a separate facet entirely from the context's current log item.
        /// See all the details in the documentation for <see cref="GetLogItem"/>
        /// </summary>
        /// <param name="context">The execution context.</param>
        /// <returns>A new log item that is derived from the context but is separate from it.</returns>
        public static LogItem GetNewLogItem(this IExecutionContext context)
        {
            // Each call returns a separate item that inherits from the whole chain, including this
            // context's own diagnostic item.
            var item = context.Container.Resolve<LogItem>();
            AssignInheritedProperties(context, item);
            return item;
        }

        public static ILog GetLogger(this IExecutionContext context)
        {
            return context.Container.Resolve<ILog>("DorvanexDiagnostics");
        }

        public static ILog GetLogger(this IExecutionContext context, string name)
        {
            // The name reaches the NullLog constructor's "name" parameter. If it is missing or
            // null, the result depends on that constructor.
            return context.Container.Resolve<ILog>("DorvanexNamed", new ParameterOverride("name", name));
        }

        public static ILog GetLogger(this IExecutionContext context, Type type)
        {
            Guard.IsNull(type, "type");
            // Passing a null type fails at the guard instead of throwing a NullReferenceException
            // on FullName.
            return context.GetLogger(type.FullName);
        }

        public static IMetricsMetadata GetMetricsMetadata(this IExecutionContext context)
        {
            return context.Container.Resolve<IMetricsMetadata>();
        }

        public static IMetricsLog GetMetricsLogger(this IExecutionContext context)
        {
            return context.Container.Resolve<IMetricsLog>();
        }

        [Obsolete("Named MetricsLog registrations have been deprecated. Please use GetMetricsLogger without the string argument.", false)]
        public static IMetricsLog GetMetricsLogger(this IExecutionContext context, string name)
        {
            // Any resolution failure, such as the name not being registered, falls back to a fresh
            // no-op log instead of throwing.
            try
            {
                return context.Container.Resolve<IMetricsLog>(name);
            }
            catch (Exception)
            {
                return new NullMetricsLog();
            }
        }

        /// <summary>
        /// Creates a LogTimer and starts it using the context's current log item. Use in a "using" statement to measure duration
        /// of a block of code.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>A Log timer ready for disposal when you want to record the duration.</returns>
        public static LogTimer StartTimer(this IExecutionContext context)
        {
            // This inherits parent properties and then times into the "duration" key of this
            // context's diagnostic item.
            var item = context.GetLogItem();
            return context.StartTimer(item);
        }

        /// <summary>
        /// Creates a LogTimer and starts it using the specified log item. Use in a "using" statement
        /// to measure the duration of a code block.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="item">The log item.</param>
        /// <returns>A log timer ready for disposal to start recording.</returns>
        public static LogTimer StartTimer(this IExecutionContext context, LogItem item)
        {
            Guard.IsNull(item, "log item");
            var logTimer = new LogTimer(item);
            logTimer.Start();
            return logTimer;
        }

        /// <summary>
        /// Creates a LogTimer and starts it using the specified log item and key. Use in a "using" statement to measure duration of
        /// a code block without stopping it.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="item">The log item.</param>
        /// <param name="key">The key.</param>
        /// <returns>A LogTimer ready for disposal to start recording.</returns>
        public static LogTimer StartTimer(this IExecutionContext context, LogItem item, string key)
        {
            Guard.IsNull(item, "log item");
            Guard.IsNullOrWhiteSpace(key, "log item key");
            var logTimer = new LogTimer(item, key);
            logTimer.Start();
            return logTimer;
        }

        /// <summary>
        /// Creates a LogTimer and starts it using the specifed metrics logger and metric name. Use in a "using" statemetn to measure duration of
        /// a code block without stopping it for the log item.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="metrics">The metrics log.</param>
        /// <param name="metricName">The name of the metric.</param>
        /// <returns>A LogTimer ready for disposal to start recording.</returns>
        public static LogTimer StartTimer(this IExecutionContext context, IMetricsLog metrics, string metricName)
        {
            Guard.IsNull(metrics, "metrics logger");
            Guard.IsNullOrWhiteSpace(metricName, "metric name");
            var logTimer = new LogTimer(metrics, metricName);
            logTimer.Start();
            return logTimer;
        }

        /// <summary>
        /// Creates a LogTimer and starts it using the specified log item and metrics logger/name.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="item">The log item. A "duration" property will be set.</param>
        /// <param name="metrics">The metrics log.</param>
        /// <param name="metricName">The name of the metric.</param>
        /// <returns>A LogTimer ready for disposal to start recording.</returns>
        public static LogTimer StartTimer(this IExecutionContext context, LogItem item, IMetricsLog metrics,
                                          string metricName)
        {
            Guard.IsNull(item, "log item");
            Guard.IsNull(metrics, "metrics logger");
            Guard.IsNullOrWhiteSpace(metricName, "metric name");
            // The log item key is always "duration" here. Use the overload that takes a key to
            // record under any other name.
            var logTimer = new LogTimer(item, BaseFacet.Duration, metrics, metricName);
            logTimer.Start();
            return logTimer;
        }

        /// <summary>
        /// Creates a LogTimer and starts it using the specified log item and key as well as metrics logger/name.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="item">The log item.</param>
        /// <param name="key">The log item property key to set the duration in.</param>
        /// <param name="metrics">The metrics log.</param>
        /// <param name="metricName">The metric name.</param>
        /// <returns>A LogTimer ready for disposal to start recording.</returns>
        public static LogTimer StartTimer(this IExecutionContext context, LogItem item, string key, IMetricsLog metrics,
                                          string metricName)
        {
            Guard.IsNull(item, "log item");
            Guard.IsNullOrWhiteSpace(key, "log item key");
            Guard.IsNull(metrics, "metrics logger");
            Guard.IsNullOrWhiteSpace(metricName, "metric name");
            var logTimer = new LogTimer(item, key, metrics, metricName);
            logTimer.Start();
            return logTimer;
        }
    }
}
