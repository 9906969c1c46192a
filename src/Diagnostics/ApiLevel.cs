namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Values for the api_level field.
    /// </summary>
    public enum ApiLevel
    {
        Primary
    }
}
