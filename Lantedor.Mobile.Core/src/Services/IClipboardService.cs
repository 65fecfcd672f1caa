namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Puts text on the device's clipboard. The platform head registers the implementation.
    /// </summary>
    public interface IClipboardService
    {
        /// <summary>
        /// Replaces the clipboard's content by <paramref name="text"/>.
        /// </summary>
        Task SetTextAsync(string text);
    }
}
