using Unity;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// Service version extensions for execution contexts.
    /// </summary>
    public static class IExecutionContextServiceVersionExtensions
    {
        /// <summary>
        /// Gets the service version from the given execution context.
        /// </summary>
        /// <param name="context">Execution context to retrieve information from.</param>
        /// <returns>The service version or null if it is not registered.</returns>
        public static IServiceVersion GetServiceVersion(this IExecutionContext context)
        {
            // IsRegistered is checked first so an absent version returns null instead of Resolve
            // throwing or building an interface.
            if (!context.Container.IsRegistered<IServiceVersion>())
                return null;

            return context.Container.Resolve<IServiceVersion>();
        }
    }
}
