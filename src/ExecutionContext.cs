using System;
using Unity;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// Default context for an application.
    /// </summary>
    public class ExecutionContext : IExecutionContext
    {
        private bool _disposed;
        private IExecutionContext _parent;

        /// <summary>
        /// Creates a new execution context with the specified container.
        /// </summary>
        /// <param name="container">The container the context should manage.</param>
        public ExecutionContext(IUnityContainer container)
        {
            // Throws ArgumentNullException named "unity container" so a context always has a
            // container until disposed.
            Guard.IsNull(container, "unity container");
            Container = container;
        }

        /// <summary>
        /// The container this context manages.
        /// </summary>
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// The context this context originates from if it is a child.
        /// </summary>
        public IExecutionContext Parent
        {
            get
            {
                // Resolved lazily and cached; a root container has no parent, so this stays null
                // and is resolved again on each read.
                if (_parent == null && Container.Parent != null)
                    _parent = Container.Parent.Resolve<IExecutionContext>();
                return _parent;
            }
        }

        /// <summary>
        /// Creates a child context from this context.
        /// </summary>
        /// <returns>The created child context.</returns>
        public IExecutionContext CreateChildContext()
        {
            // The child container is owned by the returned context and is disposed with it, not
            // with this context.
            return Container.CreateChildContainer().Resolve<IExecutionContext>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when the object is disposed.
        /// </summary>
        /// <param name="disposing">Whether we are explicitly disposing the object.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat disposal is a no-op; Container is null afterwards, so Parent and
            // CreateChildContext then throw.
            if (_disposed) return;
            _disposed = true;

            if (Container != null)
            {
                Container.Dispose();
                Container = null;
            }
        }
    }
}
