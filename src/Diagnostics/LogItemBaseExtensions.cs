/*
 * Writes base-facet values into a LogItem's Properties under BaseFacet keys. Most setters go
 * through LogItem.SetProperty, so a null value is stored as "N.A", and overwrite false keeps an
 * existing value unless that value is "N.A"; every setter defaults overwrite to true.
 * AddContextCall and AddIncludedFacet instead read the current value and extend it, so repeated
 * calls accumulate rather than replace.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Dorvanex.Diagnostics
{
    public static class LogItemBaseExtensions
    {
        /// <summary>
        /// Builds a space-separated chain of calls: with "svcA" already stored, adding "svcB" gives
        /// "svcA svcB". It writes Properties directly and so bypasses SetProperty's overwrite rule.
        /// </summary>
        public static void AddContextCall(this LogItem item, string value)
        {
            Guard.IsNullOrWhiteSpace(value, "context call");
            // GetProperty returns null when the key is absent, which the whitespace check treats
            // as empty.
            var existingValue = item.GetProperty<string>(BaseFacet.ContextCall);
            if (!string.IsNullOrWhiteSpace(existingValue))
            {
                existingValue += string.Format(" {0}", value);
            }
            else
            {
                existingValue = value;
            }
            item.Properties[BaseFacet.ContextCall] = existingValue;
        }

        /// <summary>
        /// Keeps facets_included as a comma-separated list without duplicates: "error" plus
        /// "caching" gives "error,caching", and adding "error" again leaves it unchanged.
        /// </summary>
        public static void AddIncludedFacet(this LogItem item, string facetName)
        {
            Guard.IsNullOrWhiteSpace(facetName, "facet name");
            var facets = new List<string>();
            var existingFacet = item.GetProperty<string>(BaseFacet.FacetsIncluded);
            if (existingFacet != null)
            {
                facets.AddRange(existingFacet.Split(','));
            }
            if (!facets.Contains(facetName))
            {
                facets.Add(facetName);
            }
            // Overwrite must be true, since the rebuilt list already holds the old entries and has
            // to replace the stored string.
            item.SetIncludedFacets(facets, true);
        }

        public static void SetApiCategory(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ApiCategory, value, overwrite);
        }

        public static void SetApiLevel(this LogItem item, ApiLevel value, bool overwrite = true)
        {
            // The enum name is lowercased, so ApiLevel.Primary is stored as "primary".
            item.SetProperty(BaseFacet.ApiLevel, value.ToString().ToLowerInvariant(), overwrite);
        }

        public static void SetApiMethod(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ApiMethod, value, overwrite);
        }

        public static void SetApiScope(this LogItem item, ApiScope value, bool overwrite = true)
        {
            // The enum name is kept as written, so ApiScope.F is stored as "F".
            item.SetProperty(BaseFacet.ApiScope, value.ToString(), overwrite);
        }

        public static void SetConsumerSource(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ConsumerSource, value, overwrite);
        }

        /// <summary>
        /// Unlike AddContextCall, this replaces the whole chain when overwrite is true.
        /// </summary>
        public static void SetContextCall(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ContextCall, value, overwrite);
        }

        public static void SetContextIdentity(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ContextIdentity, value, overwrite);
        }

        public static void SetContextJob(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ContextJob, value, overwrite);
        }

        public static void SetContextSession(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ContextSession, value, overwrite);
        }

        public static void SetContextTenant(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ContextTenant, value, overwrite);
        }

        public static void SetContextUser(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.ContextUser, value, overwrite);
        }

        public static void SetDuration(this LogItem item, long value, bool overwrite = true)
        {
            Guard.NegativeValue(value, "duration");
            // Duration is stored as a long, unlike most base facets, which are strings.
            item.SetProperty(BaseFacet.Duration, value, overwrite);
        }

        public static void SetIncludedFacets(this LogItem item, IEnumerable<string> value, bool overwrite = true)
        {
            Guard.IsNull(value, "included facets");
            // An empty sequence joins to an empty string, not "N.A".
            var serializedValue = string.Join(",", value);
            item.SetProperty(BaseFacet.FacetsIncluded, serializedValue, overwrite);
        }

        public static void SetOriginServer(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.OriginServer, value, overwrite);
        }

        public static void SetSourceService(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.SourceService, value, overwrite);
        }

        public static void SetStartTime(this LogItem item, DateTime value, bool overwrite = true)
        {
            // Stored as the DateTime value itself, not as formatted text.
            item.SetProperty(BaseFacet.StartTime, value, overwrite);
        }

        public static void SetStatus(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.Status, value, overwrite);
        }

        public static void SetVersion(this LogItem item, Version value, bool overwrite = true)
        {
            Guard.IsNull(value, "version");
            // Only major, minor and build are kept: Version(1, 2, 3, 4) becomes "1.2.3".
            item.SetProperty(BaseFacet.Version, string.Format("{0}.{1}.{2}", value.Major, value.Minor, value.Build), overwrite);
        }

        public static void SetCorrelationId(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(BaseFacet.CorrelationId, value, overwrite);
        }
    }
}
