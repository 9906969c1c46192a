/*
 * Renders an exception as indented text for log output, such as the exception line ConsoleLog
 * writes. The public extension starts a recursive walk at depth zero. Each level writes a header
 * with the type, message, source and stack trace, then the exception's other public properties
 * through reflection, then descends one tab deeper into inner exceptions. Object-valued properties
 * are expanded the same way and share a reference-identity set, so a cycle stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Exception Renderer
    /// </summary>
    public static class ExceptionRenderer
    {
        /// <summary>
        /// Builds a string representation of the provided exception, including inner exceptions.
        /// </summary>
        /// <param name="e">The exception to describe.</param>
        /// <returns>The string representation of the exception</returns>
        public static string DescribeException(this Exception e)
        {
            var builder = new StringBuilder();
            // The empty prefix marks the outermost exception, while nested ones get "Inner ". Trim
            // drops the trailing newlines that each level appends.
            DescribeException(builder, string.Empty, 0, e);
            return builder.ToString().Trim();
        }

        private static void DescribeException(StringBuilder builder, string start, int level, Exception e)
        {
            // Adds one tab per depth, so at level 2 each header and stack-trace line starts with
            // two tabs.
            var padding = new StringBuilder();
            for(var i = 0; i < level; i++)
                padding.Append("\t");

            // A null or empty Source prints as <no source>. A null StackTrace leaves the second
            // line holding only the padding.
            builder.Append(string.Format("{0}{1}{2}: {3} from {4}"
                                         + Environment.NewLine + "{5}{6}",
                                         padding, start, e.GetType().Name, e.Message, string.IsNullOrEmpty(e.Source) ? "<no source>" : e.Source, padding, e.StackTrace));
            builder.Append(Environment.NewLine);
            DescribeProperties(builder, level, e);

            // Only aggregates with two or more inners list them all. An aggregate with exactly one
            // inner falls to the else branch, where InnerException is that single inner.
            if (e is AggregateException && ((AggregateException)e).InnerExceptions.Count > 1)
            {
                builder.Append(padding + "Inner exceptions:" + Environment.NewLine);
                foreach (var inner in ((AggregateException)e).InnerExceptions)
                {
                    DescribeException(builder, "Inner ", level + 1, inner);
                    builder.Append(Environment.NewLine);
                }
            }
            else if (e.InnerException != null)
            {
                DescribeException(builder, "Inner ", level + 1, e.InnerException);
            }
        }

        private static void DescribeProperties(StringBuilder builder, int level, object obj, HashSet<object> seen = null)
        {
            // Each object is expanded once per rendered exception, so a graph that leads back to
            // an earlier object ends.
            seen = seen ?? new HashSet<object>(ReferenceEqualityComparer.Instance);
            // An object already seen writes nothing, though the caller still writes its
            // property-name header with an empty body.
            if (!seen.Add(obj)) return;
            var type = obj.GetType();
            var padding = new StringBuilder();
            for (var i = 0; i < level; i++)
                padding.Append("\t");
            var properties = type.GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
            foreach (var prop in properties)
            {
                // These four are already covered by the header line or by the inner-exception
                // walk.
                if (obj is Exception
                    && (prop.Name == "Source"
                        || prop.Name == "Message"
                        || prop.Name == "StackTrace"
                        || prop.Name == "InnerException"))
                    continue;
                // Collection-typed properties and reflection members such as TargetSite are
                // skipped rather than expanded.
                if (prop.PropertyType.GetInterfaces().Contains(typeof(ICollection))
                    || prop.PropertyType.IsSubclassOf(typeof(MemberInfo)))
                    continue;

                if (prop.PropertyType.IsValueType)
                {
                    var value = prop.GetValue(obj);
                    // An HResult equal to this one value is omitted; any other HResult is printed.
                    if (prop.Name == "HResult"
                        && value is int && (int)value == -2146233088)
                        continue;
                    builder.AppendFormat("{0}{1}: {2}" + Environment.NewLine, padding, prop.Name, value);
                    continue;
                }

                if (prop.PropertyType == typeof(string))
                {
                    var value = (string)prop.GetValue(obj);
                    // Null and empty strings are omitted entirely.
                    if (string.IsNullOrEmpty(value))
                        continue;
                    builder.AppendFormat("{0}{1}: {2}" + Environment.NewLine, padding, prop.Name, value);
                    continue;
                }

                var fieldBuilder = new StringBuilder();
                var nullValue = true;
                try
                {
                    // Passing true also finds a non-public getter. A property with no getter keeps
                    // nullValue true and gets the skipped line.
                    var method = prop.GetGetMethod(true);
                    if (method != null)
                    {
                        var value = method.Invoke(obj, null);
                        if (value != null)
                        {
                            // Recurses one level deeper on the value; the nested text is appended
                            // as it is, not read as a format string.
                            DescribeProperties(fieldBuilder, level + 1, value, seen);
                            builder.AppendFormat("{0}{1}: " + Environment.NewLine, padding, prop.Name).Append(fieldBuilder);
                        }
                        // A null value writes nothing but still counts as success, so it gets no
                        // skipped line.
                        nullValue = false;
                    }
                }
                catch (Exception)
                {
                    // Reached when the getter throws or the nested rendering fails. Any partial
                    // text in fieldBuilder is discarded, and only the skipped line is written.
                    nullValue = true;
                }
                finally
                {
                    if (nullValue)
                    {
                        builder.AppendFormat("{0}{1}: Skipped due to failure to get property data" + Environment.NewLine, padding, prop.Name);
                    }
                }
            }
        }
    }
}
