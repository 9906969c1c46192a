namespace Autodesk.Dorvanex.Diagnostics
{
    /// <summary>
    /// Values for the api_scope field.
    /// </summary>
    public enum ApiScope
    {
        F
    }
}
