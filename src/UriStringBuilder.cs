using System;
using System.Linq;
using System.Collections.Generic;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// Simple, imporoved version of System.UriBuilder that works with strings instead of Uris.
    /// </summary>
    public class UriStringBuilder
    {
        /// <summary>
        /// Holds scheme, host and port; path and query are kept apart and copied in only by
        /// ToString and ToUri.
        /// </summary>
        private readonly UriBuilder _builder = new UriBuilder();
        private Dictionary<string, HashSet<string>> _query = new Dictionary<string, HashSet<string>>();
        private List<string> _path = new List<string>();

        /// <summary>
        /// Creates a UriStringBuilder with default values, initialized mainly to an empty string.
        /// </summary>
        public UriStringBuilder()
        {
            // UriBuilder defaults to host "localhost", so only the scheme is set here.
            _builder.Scheme = "http";
        }

        /// <summary>
        /// Creates a UriStringBuilder from the provided URI.
        /// </summary>
        /// <param name="uri">The URI to create the builder from.</param>
        public UriStringBuilder(Uri uri) : this(uri.ToString()) { }

        /// <summary>
        /// Creates a UriStringBuilder from the provided string URI.
        /// </summary>
        /// <param name="uri">The string URI to create the builder from.</param>
        public UriStringBuilder(string uri)
        {
            // Throws UriFormatException for a string UriBuilder cannot parse; a string with no
            // scheme is read as http.
            var parser = new UriBuilder(uri);
            _builder.Scheme = parser.Scheme;
            _builder.Host = parser.Host;
            // A default port comes through as its number, for example 80 for http, so it is kept
            // explicitly.
            _builder.Port = parser.Port;
            Path = parser.Path;
            // UriBuilder.Query keeps its leading '?', which ParseQuery strips.
            Query = parser.Query;
        }

        /// <summary>
        /// Creates a UriStringBuilder with the specified scheme and host. Port, path, and query values will be defaults.
        /// </summary>
        /// <param name="scheme">The URI scheme.</param>
        /// <param name="host">The URI host.</param>
        public UriStringBuilder(string scheme, string host) : this()
        {
            _builder.Scheme = scheme;
            _builder.Host = host;
        }

        /// <summary>
        /// Creates a UriStringBuilder with the specified scheme, host, and port. Path and query values will be defaults.
        /// </summary>
        /// <param name="scheme">The URI scheme.</param>
        /// <param name="host">The URI host.</param>
        /// <param name="port">The URI port.</param>
        public UriStringBuilder(string scheme, string host, int port) : this(scheme, host)
        {
            _builder.Port = port;
        }

        /// <summary>
        /// Creates a UriStringBuilder with the specified scheme, host, port, and path. Query values will be defaults.
        /// </summary>
        /// <param name="scheme">The URI scheme.</param>
        /// <param name="host">The URI host.</param>
        /// <param name="port">The URI port.</param>
        /// <param name="path">The URI path.</param>
        public UriStringBuilder(string scheme, string host, int port, string path) : this(scheme, host, port)
        {
            Path = path;
        }

        /// <summary>
        /// Creates a UriStringBuilder with the specified scheme, host, port, path, and query.
        /// </summary>
        /// <param name="scheme">The URI scheme.</param>
        /// <param name="host">The URI host.</param>
        /// <param name="port">The URI port.</param>
        /// <param name="path">The URI path.</param>
        /// <param name="query">The URI query.</param>
        public UriStringBuilder(string scheme, string host, int port, string path, string query) : this(scheme, host, port, path)
        {
            Query = query;
        }

        /// <summary>
        /// The URI scheme.
        /// </summary>
        public string Scheme
        {
            get { return _builder.Scheme; }
            set { _builder.Scheme = value; }
        }

        /// <summary>
        /// The URI host.
        /// </summary>
        public string Host
        {
            get { return _builder.Host; }
            set { _builder.Host = value; }
        }

        /// <summary>
        /// The URI port.
        /// </summary>
        public int Port
        {
            get { return _builder.Port; }
            set { _builder.Port = value; }
        }

        /// <summary>
        /// The URI path, built from its path components.
        /// </summary>
        public string Path
        {
            get { return CombinePathComponents(_path); }
            set
            {
                _path.Clear();
                // Replaces the list, so a list taken earlier from PathComponents no longer
                // reflects the builder.
                _path = ParsePath(value);
            }
        }

        /// <summary>
        /// The parsed path of the URI.
        /// </summary>
        public List<string> PathComponents
        {
            get { return _path; }
        }

        /// <summary>
        /// The URI query, built from its query components.
        /// </summary>
        public string Query
        {
            get { return CombineQueryComponents(_query); }
            set
            {
                _query.Clear();
                // Replaces the dictionary, so one taken earlier from QueryComponents no longer
                // reflects the builder.
                _query = ParseQuery(value);
            }
        }

        /// <summary>
        /// The parsed query of the URI.
        /// </summary>
        public Dictionary<string, HashSet<string>> QueryComponents
        {
            get { return _query; }
        }

        /// <summary>
        /// Gets the URI as a string. This allows support for Uri concatenation by doing:
        /// uri + "a string";
        /// </summary>
        /// <returns>Returns the URI built from this builder as a string.</returns>
        public override string ToString()
        {
            // Path and query are copied in on each call so edits to the component collections show
            // up.
            _builder.Path = Path;
            _builder.Query = Query;

            return _builder.ToString();
        }

        /// <summary>
        /// Gets the URI represented by this builder.
        /// </summary>
        /// <returns>Returns the URI built from this builder.</returns>
        public Uri ToUri()
        {
            _builder.Path = Path;
            _builder.Query = Query;

            // Throws UriFormatException if the components do not form a valid URI.
            return _builder.Uri;
        }

        /// <summary>
        /// Parses a provided <paramref name="path"/> string and breaks it down into its path components.
        /// </summary>
        /// <param name="path">The string path to break down.</param>
        /// <returns>The components that make up the provided path.</returns>
        public static List<string> ParsePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return new List<string>();

            var queryStart = path.IndexOf('?');
            // A query is cut wherever it starts, so "?a=1" gives no segments.
            if (queryStart >= 0)
                path = path.Substring(0, queryStart);

            // Empty segments are dropped: "/a//b/" gives ["a", "b"] and a trailing slash is lost.
            return new List<string>(path.Split(new [] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Combines the specified <paramref name="components"/> into a valid string path.
        /// </summary>
        /// <param name="components">The path components to be combined.</param>
        /// <returns>The combined string path.</returns>
        public static string CombinePathComponents(IEnumerable<string> components)
        {
            // Returns null with no components, which UriBuilder treats as an empty path.
            if (!components.Any())
                return null;

            // Only exact empty strings are dropped; whitespace or null segments are kept.
            IEnumerable<string> clean = components.Where(s => s != string.Empty);
            // Always one leading slash and no trailing slash: ["a", "b"] gives "/a/b".
            return string.Format("/{0}", string.Join("/", clean));
        }

        /// <summary>
        /// Parses a query string into its component parts: ?param=value
        /// </summary>
        /// <param name="query">The query to parse.</param>
        /// <returns>The dictionary represenation of this query.</returns>
        public static Dictionary<string, HashSet<string>> ParseQuery(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return new Dictionary<string, HashSet<string>>();
            // strip path from any input
            var querystart = query.IndexOf('?');
            // Cuts any text before the first '?': "/p?x=1" gives "?x=1"; a '?' at index 0 is
            // removed below.
            if (querystart > 0)
                query = query.Substring(querystart, query.Length - querystart);

            // remove ? from beginning
            int start = query.IndexOf('?');
            if (start != -1)
                query = query.Remove(start, 1);

            var dict = new Dictionary<string, HashSet<string>>();
            // split into key = value pairs
            var pairs = query.Split(new [] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var p in pairs)
            {
                // Split at the first '=' only, so a value keeps any later '='; a key with no '='
                // gets an empty value.
                var arr = p.Split(new [] { '=' }, 2);
                // Calls the set-adding extension, so a repeated key collects values: "a=1&a=2"
                // gives a -> {1, 2}, and duplicate values merge.
                dict.Add(arr[0], arr.Length > 1 ? arr[1] : string.Empty);
            }
            return dict;
        }

        /// <summary>
        /// Combines entires in a dictionary to query parameters.
        /// </summary>
        /// <param name="dict">The dictionary to combine into query parameters.</param>
        /// <returns>The combined, string set of query parameters.</returns>
        public static string CombineQueryComponents(IDictionary<string, HashSet<string>> dict)
        {
            // Returns null when empty, so an empty query is left off the built URI.
            if (dict.Count == 0)
                return null;

            // Keys with null sets are skipped; keys and values are written as stored with no
            // escaping, and HashSet order is not guaranteed.
            IEnumerable<string> sets = dict.Where(kvp => kvp.Value != null).SelectMany(kvp => kvp.Value, (kvp, value) => string.Format("{0}={1}", kvp.Key, value));
            return string.Join("&", sets);
        }
    }

    /// <summary>
    /// Adds useful extension methods to HashSet.
    /// </summary>
    public static class UriStringBuilderHashsetExtension
    {
        /// <summary>
        /// Adds a value to a dictionary if the set is already instantiated otherwise it first instantiates it for the key.
        /// </summary>
        /// <param name="dict">The dictionary to insert the value into.</param>
        /// <param name="name">The key to the set to insert the value into.</param>
        /// <param name="value">The value to insert.</param>
        /// <returns>True if the element was unique, false otherwise.</returns>
        public static bool Add(this Dictionary<string, HashSet<string>> dict, string name, string value)
        {
            // Creates the set on first use of a key, so callers need not check for it.
            if (!dict.ContainsKey(name))
                dict[name] = new HashSet<string>();

            // False when the value is already in the set for that key.
            return dict[name].Add(value);
        }
    }
}
