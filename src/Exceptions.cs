using System;

namespace Autodesk.Dorvanex
{
    /// <summary>
    /// Consolidates creation of standard exceptions.
    /// </summary>
    public static class Exceptions
    {
        /// <summary>
        /// Creates an argument exception for the parameter.
        /// </summary>
        /// <param name="paramName">The name of the paramater to create the exception for.</param>
        /// <returns>The created exception.</returns>
        public static Exception Argument(string paramName)
        {
            // The name goes in as ParamName, like the other factories; the framework supplies
            // the message.
            return new ArgumentException(null, paramName);
        }

        /// <summary>
        /// Creates an argument exception because the value was null.
        /// </summary>
        /// <param name="paramName">The name of the paramater to create the exception for.</param>
        /// <returns>The created exception.</returns>
        public static Exception ArgumentNull(string paramName)
        {
            // Unlike Argument, the single string here becomes ParamName, since that is what this
            // constructor takes.
            return new ArgumentNullException(paramName);
        }

        /// <summary>
        /// Creates an argument exception because the value was out of bounds.
        /// </summary>
        /// <param name="paramName">The name of the paramater to create the exception for.</param>
        /// <returns>The created exception.</returns>
        public static Exception ArgumentOutOfRange(string paramName)
        {
            // ParamName only; the framework supplies the message.
            return new ArgumentOutOfRangeException(paramName);
        }

        /// <summary>
        /// Creates an invalid operation exception.
        /// </summary>
        /// <param name="message">A message to include with the exception.</param>
        /// <returns>The created exception.</returns>
        public static Exception InvalidOperation(string message)
        {
            return new InvalidOperationException(message);
        }

        /// <summary>
        /// Creates a file not found exception for a provided file.
        /// </summary>
        /// <param name="fileName">The full path of the file that was not found.</param>
        /// <returns>The created exception.</returns>
        public static Exception FileNotFound(string fileName)
        {
            // The message is fixed and the path is carried in FileName.
            return new System.IO.FileNotFoundException("File missing.", fileName);
        }
    }
}
