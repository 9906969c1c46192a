namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// The levels an ILog writes at.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
