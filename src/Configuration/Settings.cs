using System.Configuration;
using Microsoft.Practices.Unity.Configuration;

namespace Autodesk.Dorvanex.Configuration
{
    /// <summary>
    /// Sections of the application configuration.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The "unity" section, or null when the configuration has none.
        /// </summary>
        public static UnityConfigurationSection Unity
        {
            get { return ConfigurationManager.GetSection("unity") as UnityConfigurationSection; }
        }
    }
}
