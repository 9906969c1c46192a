/*
 * Maps each "path" configuration element to a PathElement keyed by its Name, so GetPath can fetch
 * one by that name.
 */
using System;
using System.Configuration;

namespace Autodesk.Dorvanex.Configuration
{
    [ConfigurationCollection(typeof(PathElement))]
    public class PathElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Keyed lookup; an unknown name gives null rather than an exception.
        /// </summary>
        public PathElement GetPath(string name)
        {
            return (PathElement)BaseGet(name);
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMapAlternate; }
        }

        protected override string ElementName
        {
            get { return "path"; }
        }

        protected override bool IsElementName(string elementName)
        {
            // Matching ignores case, so a "PATH" tag is read as an entry as well.
            return elementName.Equals("path", StringComparison.InvariantCultureIgnoreCase);
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PathElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PathElement)element).Name;
        }
    }
}
