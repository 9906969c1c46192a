/*
 * Keys for the error facet; LogItemErrorExtensions.Error adds "error" to facets_included and then
 * fills the description and traceback keys.
 */
using System.Collections.Generic;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Expected Error Facets as per Telemetry API Design White Paper.
    /// </summary>
    public static class ErrorFacet
    {
        public const string FacetName = "error";
        public const string Code = "error_code";
        public const string Description = "error_description";
        public const string Traceback = "error_traceback";
        public const string Context = "error_context";
        /// <summary>
        /// Only description and traceback are required; code and context stay optional.
        /// </summary>
        private static readonly string[] _requiredFields = new string[]
        
            {
                Description, Traceback
            };
        public static IEnumerable<string> RequiredFields
        {
            get { return _requiredFields; }
        }
    }
}
