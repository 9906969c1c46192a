/*
 * Copies a connection's endpoint, database name, server version and provider type into
 * DbConnectionFacet keys of a LogItem and marks the facet as included. These setters write
 * Properties directly, so a null value is stored as null rather than "N.A", and any earlier value
 * is replaced.
 */
using System.Data.Common;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// For <see cref="DbConnection"/> Properties
    /// </summary>
    public static class LogItemDbConnectionExtensions
    {
        public static void DbConnection(this LogItem item, DbConnection dbConnection)
        {
            // A null connection leaves the item untouched, including facets_included.
            if (dbConnection == null)
            {
                return;
            }
            item.AddIncludedFacet(DbConnectionFacet.FacetName);
            item.SetDbEndpoint(dbConnection.DataSource);
            item.SetDatabaseName(dbConnection.Database);
            SetDatabaseVersion(item, dbConnection.ServerVersion);
            SetDatabaseType(item, dbConnection);
        }

        /// <summary>
        /// Records the concrete provider type, for example "System.Data.SqlClient.SqlConnection"
        /// for a SqlConnection. This is not an extension method, so it takes the item as a plain
        /// argument.
        /// </summary>
        public static void SetDatabaseType(LogItem item, DbConnection dbConnection)
        {
            if (dbConnection == null)
            {
                return;
            }
            item.Properties[DbConnectionFacet.DatabaseType] = dbConnection.GetType().FullName;
        }

        public static void SetDatabaseVersion(LogItem item, string value)
        {
            item.Properties[DbConnectionFacet.DatabaseVersion] = value;
        }

        public static void SetDatabaseName(this LogItem item, string value)
        {
            item.Properties[DbConnectionFacet.DatabaseName] = value;
        }

        public static void SetDbEndpoint(this LogItem item, string value)
        {
            item.Properties[DbConnectionFacet.Endpoint] = value;
        }

        public static void SetDbQuery(this LogItem item, string value)
        {
            item.Properties[DbConnectionFacet.Query] = value;
        }

        public static void SetDbRecordsAffected(this LogItem item, int value)
        {
            item.Properties[DbConnectionFacet.RecordsAffected] = value;
        }
    }
}
