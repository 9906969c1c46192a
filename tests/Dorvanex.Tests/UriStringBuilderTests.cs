/*
 * Tests pin down how UriStringBuilder splits a URI into an editable list of path segments and a
 * map from query keys to value collections, and how it joins them back. The first test parses a
 * URI, edits both parts, then checks the rebuilt string, the Uri and the five-argument constructor
 * all agree. The other tests check the static split and join helpers on their edge cases.
 */
using System;
using System.Collections.Generic;
using Autodesk.Dorvanex;
using Xunit;

namespace Dorvanex.Tests
{
    public class UriStringBuilderTests
    {
        [Fact]
        public void Builder_ParsesAddsAndRebuildsTheUri()
        {
            // The port and the repeated key "tag" must survive parsing, with both values grouped
            // under one key.
            var builder = new UriStringBuilder("http://example.test:8080/api/orders?tag=a&tag=b");
            Assert.Equal(new[] { "api", "orders" }, builder.PathComponents);
            Assert.Equal(new[] { "a", "b" }, builder.QueryComponents["tag"]);

            builder.PathComponents.Add("42");
            builder.QueryComponents.Add("expand", "lines");

            // The new segment and the new key come after the existing ones, so the rebuild must
            // keep insertion order.
            Assert.Equal("http://example.test:8080/api/orders/42?tag=a&tag=b&expand=lines", builder.ToString());
            Assert.Equal(new Uri("http://example.test:8080/api/orders/42?tag=a&tag=b&expand=lines"), builder.ToUri());
            Assert.Equal(builder.ToString(), new UriStringBuilder("http", "example.test", 8080, "/api/orders/42", "tag=a&tag=b&expand=lines").ToString());
        }

        [Fact]
        public void Builder_KeepsEqualsSignsInValuesAndAcceptsBareKeys()
        {
            // Only the first "=" separates key from value, so "abc==" stays whole.
            Assert.EndsWith("/p?sig=abc==&z=1", new UriStringBuilder("http://h/p?sig=abc==&z=1").ToString());
            // A key with no "=" is rebuilt with an empty value and a trailing "=".
            Assert.EndsWith("/p?debug=", new UriStringBuilder("http://h/p?debug").ToString());
        }

        [Fact]
        public void ParsePath_DropsEmptySegmentsAndAnyQuery()
        {
            Assert.Empty(UriStringBuilder.ParsePath(""));
            Assert.Empty(UriStringBuilder.ParsePath("?a=1"));
            // Empty segments from "//" and the trailing "/" are dropped, and everything after "?"
            // is ignored.
            Assert.Equal(new[] { "a", "b" }, UriStringBuilder.ParsePath("/a//b/?x=1"));
        }

        [Fact]
        public void CombinePathComponents_GivesNullOrOneLeadingSlash()
        {
            Assert.Null(UriStringBuilder.CombinePathComponents(new string[0]));
            Assert.Equal("/a/b", UriStringBuilder.CombinePathComponents(new[] { "a", "", "b" }));
        }

        [Fact]
        public void ParseQuery_CutsTextBeforeTheQueryAndCollectsRepeatedKeys()
        {
            Assert.Empty(UriStringBuilder.ParseQuery(" "));
            // The text before "?" is cut off and the empty pair between "&&" is skipped.
            var query = UriStringBuilder.ParseQuery("/p?x=1&x=2&&y=3");

            // Keys come out in the order they first appear.
            Assert.Equal(new[] { "x", "y" }, query.Keys);
            Assert.Equal(new[] { "1", "2" }, query["x"]);
        }

        [Fact]
        public void CombineQueryComponents_GivesNullWhenEmptyAndSkipsNullSets()
        {
            Assert.Null(UriStringBuilder.CombineQueryComponents(new Dictionary<string, HashSet<string>>()));
            var query = new Dictionary<string, HashSet<string>> { { "a", new HashSet<string> { "1" } }, { "b", null } };

            // Key "b" has a null set, so it is left out, with no "&" and no "b=" in the result.
            Assert.Equal("a=1", UriStringBuilder.CombineQueryComponents(query));
        }
    }
}
