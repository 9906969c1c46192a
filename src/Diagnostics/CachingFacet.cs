using System.Collections.Generic;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Diagnostics fields and values related to the caching facet.
    /// </summary>
    public static class CachingFacet
    {
        /// <summary>
        /// Initialized from the constants below; constant fields are compile-time values, so
        /// declaration order does not matter.
        /// </summary>
        private static readonly string[] _requiredFields = { Key, Hit };

        /// <summary>
        /// Returns the fields that are required to be logged for this facet.
        /// </summary>
        public static IEnumerable<string> RequiredFields => _requiredFields;

        /// <summary>
        /// The name of the caching facet.
        /// </summary>
        public const string FacetName = "caching";

        /// <summary>
        /// key : the key used for the cache
        /// </summary>
        public const string Key = "caching_key";

        /// <summary>
        /// hit : whether or not the request succeeded at the cache request.
        /// </summary>
        public const string Hit = "caching_hit";

        /// <summary>
        /// caching_operation : ENUM . the mode for this cache. Either cache-read, cache-write, cache-update or cache-delete
        /// </summary>
        public const string Operation = "caching_operation";

        /// <summary>
        /// An enumeration of possible values for caching_operation.
        /// </summary>
        public enum CachingOperation
        {
            /// <summary>
            /// The operation is a read cache request.
            /// </summary>
            CacheRead,

            /// <summary>
            /// The operation was adding an item to the cache.
            /// </summary>
            CacheWrite,

            /// <summary>
            /// The operation modified an existing item in the cache.
            /// </summary>
            CacheUpdate,

            /// <summary>
            /// The operation removed an item from the cache.
            /// </summary>
            CacheDelete
        }
    }
}
