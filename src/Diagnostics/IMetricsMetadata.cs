namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Metadata shared by the metrics of a context.
    /// </summary>
    public interface IMetricsMetadata
    {
        string Name { get; set; }
    }
}
