/*
 * Specifies how LogItem gathers its fields. A child context's item takes fields it lacks from the
 * nearest ancestor that set them. A null value becomes a not-applicable marker that a later write
 * replaces. Global properties fill only the fields an item lacks. Facet helpers add their facet
 * name and required fields. The tests also cover Reset's defaults, the append-style setters,
 * capture of an in-memory SQLite connection, and error recording from a caught exception.
 */
using System;
using System.Linq;
using Autodesk.Dorvanex;
using Autodesk.Dorvanex.Diagnostics;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Dorvanex.Tests
{
    public class LogItemTests
    {
        [Fact]
        public void GetLogItem_InheritsFromNearestAncestorWithoutOverwriting()
        {
            using (var top = ApplicationServices.Context.CreateChildContext())
            using (var middle = top.CreateChildContext())
            using (var request = middle.CreateChildContext())
            {
                // Top sets four fields, middle overrides one of them, and request sets its own
                // call.
                top.GetLogItem().SetConsumerSource("portal");
                top.GetLogItem().SetCorrelationId("top");
                top.GetLogItem().SetContextCall("top-call");
                top.GetLogItem().SetStatus("200");
                middle.GetLogItem().SetCorrelationId("middle");
                request.GetLogItem().SetContextCall("own-call");

                var item = request.GetLogItem();

                // ConsumerSource comes from top, the only ancestor that set it; CorrelationId
                // comes from middle, the nearer ancestor; ContextCall stays request's own.
                Assert.Equal("portal", item.GetProperty<string>(BaseFacet.ConsumerSource));
                Assert.Equal("middle", item.GetProperty<string>(BaseFacet.CorrelationId));
                Assert.Equal("own-call", item.GetProperty<string>(BaseFacet.ContextCall));
                // Status is set on top yet absent here, so not every field passes down.
                Assert.False(item.Properties.ContainsKey(BaseFacet.Status));
                // GetLogItem returns the same item for a context each time, while GetNewLogItem
                // builds a fresh one on each call that still carries the context's fields.
                Assert.Same(item, request.GetLogItem());
                var separate = request.GetNewLogItem();
                Assert.NotSame(separate, request.GetNewLogItem());
                Assert.Equal("own-call", separate.GetProperty<string>(BaseFacet.ContextCall));
                // Analytics items are likewise cached per context, and each context has its own.
                Assert.Same(request.GetAnalyticsLogItem(), request.GetAnalyticsLogItem());
                Assert.NotSame(middle.GetAnalyticsLogItem(), request.GetAnalyticsLogItem());
            }
        }

        [Fact]
        public void SetProperty_StoresNullAsNotApplicableWhichAnyValueReplaces()
        {
            var item = new LogItem();

            // With overwrite false, null is stored as NotApplicable; that marker still gives way
            // to "first", but "first" then blocks "second" until overwrite is true.
            item.SetProperty("claim", null, false);
            Assert.Equal(BaseFacet.NotApplicable, item.Properties["claim"]);
            item.SetProperty("claim", "first", false);
            item.SetProperty("claim", "second", false);
            Assert.Equal("first", item.Properties["claim"]);
            item.SetProperty("claim", "third", true);
            Assert.Equal("third", item.Properties["claim"]);
        }

        [Fact]
        public void GlobalProperties_FillMissingFieldsButNotOwnOnes()
        {
            var item = new LogItem();
            item.SetStatus("200");
            // Lists the required fields a new item still lacks once only Status is set.
            var missing = BaseFacet.RequiredFields.Where(f => !item.Properties.ContainsKey(f)).ToList();
            Assert.False(item.ContainsFields(BaseFacet.RequiredFields));
            try
            {
                // Status is set globally too, to show that the item's own "200" wins over the
                // global value.
                foreach (var field in missing.Append(BaseFacet.Status))
                    LogItem.GlobalProperties[field] = "global";

                Assert.True(item.ContainsFields(BaseFacet.RequiredFields));
                // CompleteProperties merges the globals into the item's own fields, and
                // ContainsFields counts the globals as present.
                Assert.Equal("global", item.CompleteProperties[BaseFacet.OriginServer]);
                Assert.Equal("200", item.CompleteProperties[BaseFacet.Status]);
            }
            finally
            {
                // GlobalProperties is static, so it is cleared in finally, keeping these values
                // from leaking into later tests.
                LogItem.GlobalProperties.Clear();
            }
        }

        [Fact]
        public void BaseSetters_AppendCallsKeepFacetsOnceAndRefuseNegativeDuration()
        {
            var item = new LogItem();

            // AddContextCall joins calls with a space, so "A" then "B" gives "A B";
            // AddIncludedFacet joins with commas and skips a facet already listed, so "error",
            // "db", "error" gives "error,db".
            item.AddContextCall("A");
            item.AddContextCall("B");
            item.AddIncludedFacet("error");
            item.AddIncludedFacet("db");
            item.AddIncludedFacet("error");

            Assert.Equal("A B", item.Properties[BaseFacet.ContextCall]);
            Assert.Equal("error,db", item.Properties[BaseFacet.FacetsIncluded]);
            // A negative duration and a whitespace-only call are both refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => item.SetDuration(-1));
            Assert.Throws<ArgumentException>(() => item.AddContextCall(" "));
        }

        [Fact]
        public void Reset_LeavesOnlyTheFourDefaults()
        {
            var item = new LogItem();
            item.SetStatus("500");
            item.SetApiLevel(ApiLevel.Primary);

            // Reset drops Status and leaves four keys; ApiLevel reads back as the text "primary",
            // ApiScope as "F" and Version as "1.0.0".
            item.Reset();

            // Keys are sorted ordinally, so the comparison does not depend on dictionary order.
            Assert.Equal(new[] { BaseFacet.ApiLevel, BaseFacet.ApiScope, BaseFacet.StartTime, BaseFacet.Version },
                item.Properties.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("primary", item.Properties[BaseFacet.ApiLevel]);
            Assert.Equal("F", item.Properties[BaseFacet.ApiScope]);
            Assert.Equal("1.0.0", item.Properties[BaseFacet.Version]);
        }

        [Fact]
        public void Caching_AddsFacetAndRequiredFields()
        {
            var item = new LogItem();

            // Caching records the hit flag and names the caching facet in FacetsIncluded; the
            // operation is stored as the enum value itself, not as text.
            item.Caching("user:42", true);
            item.SetCachingOperation(CachingFacet.CachingOperation.CacheRead);

            Assert.Equal(CachingFacet.FacetName, item.Properties[BaseFacet.FacetsIncluded]);
            Assert.True(item.ContainsFields(CachingFacet.RequiredFields));
            Assert.Equal(true, item.Properties[CachingFacet.Hit]);
            Assert.Equal(CachingFacet.CachingOperation.CacheRead, item.Properties[CachingFacet.Operation]);
        }

        [Fact]
        public void DbConnection_RecordsAnOpenConnectionAndIgnoresNull()
        {
            var item = new LogItem();
            // A null connection adds nothing, not even the facet name.
            item.DbConnection(null);
            Assert.False(item.Properties.ContainsKey(BaseFacet.FacetsIncluded));

            using (var connection = new SqliteConnection("Data Source=:memory:"))
            {
                connection.Open();
                // For an open connection the facet holds its DataSource, "main" as the database
                // name, its ServerVersion and the connection's full type name.
                item.DbConnection(connection);

                Assert.Equal(DbConnectionFacet.FacetName, item.Properties[BaseFacet.FacetsIncluded]);
                Assert.Equal(connection.DataSource, item.Properties[DbConnectionFacet.Endpoint]);
                Assert.Equal("main", item.Properties[DbConnectionFacet.DatabaseName]);
                Assert.Equal(connection.ServerVersion, item.Properties[DbConnectionFacet.DatabaseVersion]);
                Assert.Equal(typeof(SqliteConnection).FullName, item.Properties[DbConnectionFacet.DatabaseType]);
            }
        }

        [Fact]
        public void Error_DescribesInnermostExceptionAndTracesTheCaller()
        {
            var item = new LogItem();

            try
            {
                // The inner exception is never thrown, yet Description starts with it, because
                // Error describes the innermost exception.
                throw new InvalidOperationException("outer", new ArgumentException("innermost"));
            }
            catch (Exception e)
            {
                item.Error(e);
            }

            Assert.StartsWith("ArgumentException: innermost", (string)item.Properties[ErrorFacet.Description]);
            // Traceback is the calling method's name, a line number and the file path, comma
            // separated, pointing at this test rather than at LogItem.
            Assert.Matches(@"^Error_DescribesInnermostExceptionAndTracesTheCaller,\d+,.*LogItemTests\.cs$",
                (string)item.Properties[ErrorFacet.Traceback]);
            Assert.True(item.ContainsFields(ErrorFacet.RequiredFields));
        }
    }
}
