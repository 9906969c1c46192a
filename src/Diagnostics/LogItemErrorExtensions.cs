using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Dorvanex.Diagnostics
{
    public static class LogItemErrorExtensions
    {
        /// <summary>
        /// The caller attributes are filled in by the compiler at the call site, so callers should
        /// not pass them explicitly.
        /// </summary>
        public static void Error(this LogItem item, string description,
            [CallerMemberName]string callingMethod = null,
            [CallerFilePath]string callingFilePath = null,
            [CallerLineNumber]int callingLineNumber = 0)
        {
            item.AddIncludedFacet(ErrorFacet.FacetName);
            item.SetErrorDescription(description);
            // This writes directly and always replaces any earlier traceback.
            item.Properties[ErrorFacet.Traceback] = FormatString(callingMethod, callingFilePath, callingLineNumber);
        }

        /// <summary>
        /// Sets the "error" set on the item. These are the set of fields that must be set
        /// when an error occurs that isn't recorded automatically by the server (failure to reach the server itself,
        /// failure to ascribe success or auth failure, which are all handled automatically.)
        /// </summary>
        /// <param name="item">The log item.</param>
        /// <param name="ex">The ex.</param>
        ///  <remarks>
        ///  Sets the following log properties
        ///  "error_description" (stores exception message as: {<exceptiontype>I<exception-description>}), where type in this case is C (because it is logic or "caller-error") as opposed to S (server, logic errors from the service, or "service-error"). The other three are these, and are simply short-hand combos:
        ///  "error_traceback" (stores stack trace)
        ///  </remarks>
        public static void Error(this LogItem item, Exception ex,
            [CallerMemberName]string callingMethod = null,
            [CallerFilePath]string callingFilePath = null,
            [CallerLineNumber]int callingLineNumber = 0)
        {
            // Only the innermost exception is described, and its stack trace is not recorded. The
            // traceback is the calling location instead.
            item.Error(ex.GetBaseException().DescribeException(), callingMethod, callingFilePath, callingLineNumber);
        }

        public static void SetErrorContext(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(ErrorFacet.Context, value, overwrite);
        }

        public static void SetErrorCode(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(ErrorFacet.Code, value, overwrite);
        }

        public static void SetErrorDescription(this LogItem item, string value, bool overwrite = true)
        {
            item.SetProperty(ErrorFacet.Description, value, overwrite);
        }

        /// <summary>
        /// Sets the error traceback with the traceback gathered automatically from where this method is called.
        /// </summary>
        /// <param name="item">The log item.</param>
        public static void SetErrorTraceback(this LogItem item, [CallerMemberName]string callingMethod = null,
            [CallerFilePath]string callingFilePath = null,
            [CallerLineNumber]int callingLineNumber = 0)
        {
            item.SetProperty(ErrorFacet.Traceback, FormatString(callingMethod, callingFilePath, callingLineNumber), true);
        }

        private static string FormatString(string callingMethod, string callingFilePath, int callingLineNumber)
        {
            // The order is method, line, file. For example, "Run,42,C:\src\Job.cs".
            return string.Format("{0},{1},{2}", callingMethod, callingLineNumber, callingFilePath);
        }
    }
}
