using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// A bag of named log fields for one request. Properties is per item, and GlobalProperties is
    /// shared across the whole process.
    /// </summary>
    public class LogItem
    {
        public LogItem()
        {
            Properties = new ConcurrentDictionary<string, object>();
            // Reset is called after Properties is assigned because it clears that dictionary and
            // fills in the defaults.
            Reset();
        }

        static LogItem()
        {
            // This is a concurrent dictionary because every item in every thread reads from it.
            GlobalProperties = new ConcurrentDictionary<string, object>();
        }

        /// <summary>
        /// Gets the global properties on the <see cref="LogItem" />. Global properties will be applied to and outgoing LogItems
        /// if they don't have a property with the same name in <see cref="Properties" />.
        /// </summary>
        /// <value>The global properties object.</value>
        public static IDictionary<string, object> GlobalProperties { get; private set; }

        /// <summary>
        ///     Gets the properties. This should *NOT* be directly modified; the api is meant as a guide only.
        /// </summary>
        public IDictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// Gets the complete set of properties, including properties from <see cref="GlobalProperties"/> that don't exist
        /// in <see cref="Properties"/>.
        /// </summary>
        /// <value>The complete set of properties.</value>
        public IDictionary<string, object> CompleteProperties
        {
            get
            {
                // A key on the item hides the global key of the same name. The result is a new
                // snapshot, so writing to it changes nothing on the item.
                return
                    Properties.Concat(GlobalProperties.Where(x => !Properties.ContainsKey(x.Key)))
                        .ToDictionary(x => x.Key, x => x.Value);
            }
        }

        /// <summary>
        /// Checks the presence of a list of fields.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns><c>true</c> if all fields exist, otherwise <c>false</c> on the first field not found in the properties</returns>
        public bool ContainsFields(IEnumerable<string> fields)
        {
            Guard.IsNull(fields, "fields");
            // Global properties count as present. The snapshot is rebuilt for each field checked.
            return fields.All(x => CompleteProperties.ContainsKey(x));
        }

        public T GetProperty<T>(string key)
        {
            // This returns default(T) when the key is missing. A stored value of another type
            // throws InvalidCastException, for example a long read as string.
            return Properties.Where(x => x.Key.Equals(key)).Select(x => (T)x.Value).FirstOrDefault();
        }

        /// <summary>
        ///     Set a property on the log item.
        /// </summary>
        /// <param name="key">The property to set.</param>
        /// <param name="value">The value to set it to. It will be string-encoded.</param>
        /// <param name="overwrite">If the property exists the default is to overwrite it. For instance, setting "status" twice, the latter value "wins". Other examples include testing calling each "X" in context_call.</param>
        /// <remarks>
        /// "N.A" is considered an ignoreable overwrite. For instance, if you set claim_info N times, with null due to a client call that doesn't supply it, then the
        /// first time you set it with JSON, it will use it and not overwrite it with the last explicit "N.A"
        /// </remarks>
        public void SetProperty(string key, object value, bool overwrite)
        {
            // A stored "N.A" is always replaced, even when overwrite is false. A real value
            // therefore displaces an earlier null placeholder.
            if (overwrite || !Properties.ContainsKey(key) || BaseFacet.NotApplicable.Equals(Properties[key]))
            {
                // Null is never stored. It becomes "N.A", which later writes are then allowed to
                // replace.
                Properties[key] = value ?? BaseFacet.NotApplicable;
            }
        }

        /// <summary>
        ///     Resets the log item properties to their defaults.
        /// </summary>
        public void Reset()
        {
            // After a reset, only the four defaults below remain, and start_time becomes the time
            // of the reset.
            Properties.Clear();
            this.SetApiLevel(ApiLevel.Primary, true);
            this.SetApiScope(ApiScope.F, true);
            this.SetStartTime(DateTime.UtcNow, true);
            this.SetVersion(new Version(1, 0, 0), true);
        }
    }
}
