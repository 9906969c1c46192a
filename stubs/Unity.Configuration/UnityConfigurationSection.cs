// Stand-in for Unity's configuration package, which no registry serves. It reads only type
// mappings: <unity><register type="From, Assembly" mapTo="To, Assembly"/></unity>.
using System.Configuration;

namespace Microsoft.Practices.Unity.Configuration
{
    /// <summary>
    /// The "unity" configuration section: a list of register entries.
    /// </summary>
    public class UnityConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public RegisterElementCollection Registrations
        {
            get { return (RegisterElementCollection)this[""]; }
        }
    }

    [ConfigurationCollection(typeof(RegisterElement))]
    public class RegisterElementCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "register"; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new RegisterElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RegisterElement)element).TypeName;
        }
    }

    /// <summary>
    /// One type mapping, both types given by assembly-qualified name.
    /// </summary>
    public class RegisterElement : ConfigurationElement
    {
        [ConfigurationProperty("type", IsRequired = true, IsKey = true)]
        public string TypeName
        {
            get { return (string)this["type"]; }
        }

        [ConfigurationProperty("mapTo", IsRequired = true)]
        public string MapToName
        {
            get { return (string)this["mapTo"]; }
        }
    }
}
