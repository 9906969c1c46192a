using System.Collections.Generic;
using Unity;
using Unity.Lifetime;
using Autodesk.Dorvanex.Configuration;
using Autodesk.Dorvanex.Diagnostics;
using Microsoft.Practices.Unity.Configuration;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// Handles tasks for applications.
    /// </summary>
    public class ApplicationServices
    {
        #region Singleton
        /// <summary>
        /// Written inside the lock and read outside it by the first null check, so the field is
        /// volatile; that keeps other threads from seeing a reference before the write is
        /// published.
        /// </summary>
        private static volatile ApplicationServices _instance;
        private static object _syncRoot = new object();

        private ApplicationServices() { }

        /// <summary>
        /// Gets the instance of Application Services. If necessary, the instance will be initialized with
        /// Application Services as the root and execution context.
        /// </summary>
        public static ApplicationServices Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        // Second check inside the lock: a thread that waited on the lock must not
                        // build a second instance after the first thread finished.
                        if (_instance == null)
                        {
                            // Built in a local and published last, so no thread sees a half-built
                            // instance and a throw in ConfigureUnity or Resolve is retried next call.
                            var instance = new ApplicationServices();
                            var container = new UnityContainer();

                            //Configure unity from the config file.
                            instance.ConfigureUnity(container);

                            //Register the default execution context if one hasn't been registered yet.
                            if (!container.IsRegistered<IExecutionContext>())
                            {
                                // Hierarchical lifetime gives each child container its own
                                // context, so every child resolves a context over its own
                                // container rather than the root's.
                                container.RegisterType<IExecutionContext, ExecutionContext>(new HierarchicalLifetimeManager());
                            }
                            
                            // The root context is resolved from the container, so a context type
                            // registered in the configuration file takes precedence over the
                            // default.
                            instance.RootContext = container.Resolve<IExecutionContext>();
                            instance.RootContext.InitializeDiagnostics();
                            _instance = instance;
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Gets the current execution context from Application Services. The returned context will be the root context.
        /// </summary>
        public static IExecutionContext Context => Instance.RootContext;

        /// <summary>
        /// Registers an application in the root context.
        /// </summary>
        /// <typeparam name="T">The type of the registrant that implements the InitializeInternal method.</typeparam>
        /// <param name="properties">Any properties to pass along to the InitializeInternal method.</param>
        /// <returns>The ApplicationServices instance.</returns>
        public ApplicationServices RegisterApplication<T>(IDictionary<string, object> properties) where T : IApplication
        {
            // Needs a public parameterless constructor on T.
            T application = System.Activator.CreateInstance<T>();
            // The application is initialized before it is registered, so a throw here leaves
            // nothing registered.
            application.Initialize(Context, properties);
            // Named by the concrete type's full name, so registering the same type twice replaces
            // the earlier instance under that name.
            Context.Container.RegisterInstance<IApplication>(application.GetType().FullName, application, new ContainerControlledLifetimeManager());
            return this;
        }

        private IExecutionContext RootContext { get; set; }

        private void ConfigureUnity(IUnityContainer container)
        {
            UnityConfigurationSection section = Settings.Unity;
            // No Unity section in the configuration leaves the container empty, and the caller
            // then falls back to the default context.
            if (section == null) return;

            container.LoadConfiguration(section);
        }
    }
}
