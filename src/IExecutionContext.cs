using System;
using Unity;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// A context that manages a Unity container and can create child contexts from it.
    /// </summary>
    public interface IExecutionContext : IDisposable
    {
        /// <summary>
        /// The container this context manages.
        /// </summary>
        IUnityContainer Container { get; }

        /// <summary>
        /// The context this context originates from if it is a child.
        /// </summary>
        IExecutionContext Parent { get; }

        /// <summary>
        /// Creates a child context from this context.
        /// </summary>
        /// <returns>The created child context.</returns>
        IExecutionContext CreateChildContext();
    }
}
