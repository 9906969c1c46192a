/*
 * Reads one named constant from a configuration section: the required name attribute also serves
 * as the element's key in its collection, and value is read back as a string.
 */
using System.Configuration;

namespace Autodesk.Dorvanex.Configuration
{
    /// <summary>
    /// A named constant: &lt;constant name="retries" value="3"/&gt;.
    /// </summary>
    public class ConstantElement : ConfigurationElement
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
