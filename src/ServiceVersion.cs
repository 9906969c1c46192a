namespace Autodesk.Dorvanex
{
    /// <summary>
    /// A service version to be consumed by diagnostics and other facilities.
    /// </summary>
    public class ServiceVersion : IServiceVersion
    {
        private readonly string _version;

        /// <summary>
        /// Creates a new service version with the specified version value.
        /// </summary>
        /// <param name="version">The version value.</param>
        public ServiceVersion(string version)
        {
            // Stored as given, so a null version comes back as null.
            _version = version;
        }

        /// <summary>
        /// Returns the version of this service.
        /// </summary>
        /// <returns>The service version.</returns>
        public string GetVersion()
        {
            return _version;
        }
    }
}
