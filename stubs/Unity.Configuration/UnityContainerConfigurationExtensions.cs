// Stand-in for Unity's configuration package, which no registry serves: applies the section's
// type mappings to a container.
using System;
using Unity;

namespace Microsoft.Practices.Unity.Configuration
{
    public static class UnityContainerConfigurationExtensions
    {
        /// <summary>
        /// Registers each mapping of the section on the container. A type name that does not
        /// resolve to a type throws.
        /// </summary>
        public static IUnityContainer LoadConfiguration(this IUnityContainer container, UnityConfigurationSection section)
        {
            foreach (RegisterElement registration in section.Registrations)
            {
                container.RegisterType(Type.GetType(registration.TypeName, true), Type.GetType(registration.MapToName, true));
            }
            return container;
        }
    }
}
