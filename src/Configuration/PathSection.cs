/*
 * Exposes the optional "paths" child of a configuration section as a PathElementCollection of
 * named path entries.
 */
using System.Configuration;

namespace Autodesk.Dorvanex.Configuration
{
    public class PathSection : ConfigurationSection
    {
        [ConfigurationProperty("paths", IsRequired = false)]
        public PathElementCollection Paths
        {
            get { return (PathElementCollection)this["paths"]; }
        }
    }
}
