/*
 * Maps each "constant" configuration element to a ConstantElement keyed by its Name, so callers
 * look entries up by name through GetConstant.
 */
using System;
using System.Configuration;

namespace Autodesk.Dorvanex.Configuration
{
    [ConfigurationCollection(typeof(ConstantElement))]
    public class ConstantsElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// BaseGet with a string key does a keyed lookup; a name with no entry returns null, and
        /// the cast passes that null through.
        /// </summary>
        public ConstantElement GetConstant(string name)
        {
            return (ConstantElement)BaseGet(name);
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMapAlternate; }
        }

        protected override string ElementName
        {
            get { return "constant"; }
        }

        /// <summary>
        /// Tags match "constant" ignoring case, so "Constant" is read as an entry too.
        /// </summary>
        protected override bool IsElementName(string elementName)
        {
            return elementName.Equals("constant", StringComparison.InvariantCultureIgnoreCase);
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ConstantElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ConstantElement)element).Name;
        }
    }
}
