namespace Lantedor.Mobile.Core.Diagnostics
{
    /// <summary>
    /// The file format diagnostics are exported in.
    /// </summary>
    public enum ExportFormat
    {
        PlainText,
        Json,
        Xml,
    }
}
