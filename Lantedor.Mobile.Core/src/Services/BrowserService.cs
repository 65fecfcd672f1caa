namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Opens web addresses in the phone's default browser.
    /// </summary>
    public sealed class BrowserService : IBrowserService
    {
        /// <inheritdoc/>
        public Task<bool> OpenUriAsync(Uri uri) => Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
    }
}
