/*
 * Holds the property keys for base telemetry facets, which LogItem and its extension setters use
 * as dictionary keys, plus the subset of keys every log item is expected to carry.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Dorvanex.Diagnostics
{
    public static class BaseFacet
    {
        public const string ApiCategory = "api_category";
        public const string ApiLevel = "api_level";
        public const string ApiMethod = "api_method";
        public const string ApiScope = "api_scope";
        public const string ConsumerSource = "consumer_src";
        public const string ContextCall = "context_call";
        public const string ContextIdentity = "context_identity";
        public const string ContextJob = "context_job";
        public const string ContextSession = "context_session";
        public const string ContextTenant = "context_tenant";
        public const string ContextUser = "context_user";
        public const string Duration = "duration";
        public const string FacetsIncluded = "facets_included";
        /// <summary>
        /// A placeholder value rather than a key: LogItem.SetProperty stores it in place of null
        /// and lets a later non-overwriting set replace it.
        /// </summary>
        public const string NotApplicable = "N.A";
        public const string OriginServer = "origin_server";
        public const string SourceService = "source_service";
        public const string StartTime = "start_time";
        public const string Status = "status";
        public const string Version = "version";
        public const string CorrelationId = "correlation_id";
        /// <summary>
        /// Twelve keys count as required; ApiMethod, ContextJob, ContextSession, ContextTenant,
        /// ContextUser, FacetsIncluded and CorrelationId are optional.
        /// </summary>
        private static readonly string[] _requiredFields = new string[]
           {
               ApiCategory, ApiLevel, ApiScope, ConsumerSource, ContextCall, ContextIdentity,
               Duration, OriginServer, SourceService, StartTime, Status, Version
           };

        public static IEnumerable<string> RequiredFields
        {
            get { return _requiredFields; }
        }
    }
}
