namespace Autodesk.Dorvanex
{
    /// <summary>
    /// A service version to be consumed by diagnostics and other facilities.
    /// </summary>
    public interface IServiceVersion
    {
        /// <summary>
        /// Returns the version of this service.
        /// </summary>
        /// <returns>The service version.</returns>
        string GetVersion();
    }
}
