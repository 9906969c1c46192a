using System.Collections.Generic;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// An application that ApplicationServices.RegisterApplication creates and registers.
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Initializes the application in the given context.
        /// </summary>
        /// <param name="context">The root execution context.</param>
        /// <param name="properties">The properties passed to RegisterApplication.</param>
        void Initialize(IExecutionContext context, IDictionary<string, object> properties);
    }
}
