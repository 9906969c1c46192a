/*
 * Reads one named path from a configuration section: the required name attribute doubles as the
 * element's key in its collection, and value holds the path text as a string.
 */
using System.Configuration;

namespace Autodesk.Dorvanex.Configuration
{
    /// <summary>
    /// A named path: &lt;path name="logs" value="/var/log/app"/&gt;.
    /// </summary>
    public class PathElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        [ConfigurationProperty("value")]
        public string Value
        {
            get { return (string)this["value"]; }
        }
    }
}
