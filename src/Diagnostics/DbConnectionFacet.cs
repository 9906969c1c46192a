using System.Collections.Generic;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Database related Diagnostics
    /// </summary>
    public static class DbConnectionFacet
    {
        /// <summary>
        /// Type and records affected are optional; only these four are required.
        /// </summary>
        private static readonly string[] _requiredFields = { Query, Endpoint, DatabaseName, DatabaseVersion };

        /// <summary>
        /// Returns the fields that are required to be logged for this facet.
        /// </summary>
        public static IEnumerable<string> RequiredFields => _requiredFields;

        /// <summary>
        /// The facet name for database diagnostics
        /// </summary>
        public const string FacetName = "db";

        /// <summary>
        ///     The database type, Neo4j/MySql/CouchDb/PostgreSql
        /// </summary>
        public const string DatabaseType = "db_type";

        /// <summary>
        ///     The version of the database system
        ///     We can call DataBase to get this information
        /// </summary>
        public const string DatabaseVersion = "db_version";

        /// <summary>
        ///     The interrogation statemtns used -- this should not be the parameterized query -- but the actual string
        ///     For instance. '$statement' -- note that we need to log 4-7 db related statements per interaction if possible.
        /// </summary>
        public const string Query = "db_query";

        /// <summary>
        ///     The URI for the endpoint, be careful to strip out username and password from the URI if they exist
        /// </summary>
        public const string Endpoint = "db_endpoint";

        /// <summary>
        ///     The name of the database that the query is being executed against
        /// </summary>
        public const string DatabaseName = "db_database_name";

        /// <summary>
        ///     The number of records changed by CREATE/UPDATE/DELETE
        /// </summary>
        public const string RecordsAffected = "db_affected_records";
    }
}
