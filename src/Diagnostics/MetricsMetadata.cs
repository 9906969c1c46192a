/*
 * Holds the metrics name, which is "dorvanex" until set; the setter guards against null or blank
 * names, and InitializeDiagnostics registers the class as a container-controlled singleton.
 */
namespace Autodesk.Dorvanex.Diagnostics
{
    public class MetricsMetadata : IMetricsMetadata
    {
        private string _name = "dorvanex";

        public string Name
        {
            get { return _name; }
            set
            {
                Guard.IsNullOrWhiteSpace(value, "metrics name");
                _name = value;
            }
        }
    }
}
