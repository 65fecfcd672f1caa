namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Opens web addresses outside the app.
    /// </summary>
    public interface IBrowserService
    {
        /// <summary>
        /// Opens <paramref name="uri"/> in the phone's browser; true when it was opened.
        /// </summary>
        Task<bool> OpenUriAsync(Uri uri);
    }
}
