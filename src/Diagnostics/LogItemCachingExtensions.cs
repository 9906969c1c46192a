namespace Autodesk.Dorvanex.Diagnostics
{
    public static class LogItemCachingExtensions
    {
        /// <summary>
        ///     Records the "caching" context.
        ///     Ex: caching hit to key <key>
        ///     Ex: caching miss to key <key>
        /// </summary>
        /// <param name="item">The log item.</param>
        /// <param name="key">The key.</param>
        /// <param name="hitOrMiss">
        ///     if set to <c>true</c>, "hit on".
        ///     Otherwise, "miss on"
        /// </param>
        public static void Caching(this LogItem item, string key, bool hitOrMiss)
        {
            item.AddIncludedFacet(CachingFacet.FacetName);
            item.SetCachingKey(key);
            item.SetCachingHitOrMiss(hitOrMiss);
        }

        /// <summary>
        /// The caching setters write directly, so a null key is stored as null rather than "N.A",
        /// and later calls always overwrite.
        /// </summary>
        public static void SetCachingKey(this LogItem item, string key)
        {
            item.Properties[CachingFacet.Key] = key;
        }

        public static void SetCachingHitOrMiss(this LogItem item, bool hitOrMiss)
        {
            item.Properties[CachingFacet.Hit] = hitOrMiss;
        }

        public static void SetCachingOperation(this LogItem item, CachingFacet.CachingOperation operation)
        {
            // The enum value is stored as is, not as a string.
            item.Properties[CachingFacet.Operation] = operation;
        }
    }
}
