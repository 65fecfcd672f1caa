namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// Runs an OpenID Connect sign-in in a browser. The platform head registers the implementation.
    /// </summary>
    public interface IOidcBrowser
    {
        /// <summary>
        /// Opens <see cref="OidcBrowserOptions.StartUrl"/> and completes when the flow reaches
        /// <see cref="OidcBrowserOptions.EndUrl"/>, is cancelled by the user, or fails.
        /// </summary>
        Task<OidcBrowserResult> InvokeAsync(OidcBrowserOptions options, CancellationToken cancellationToken = default);
    }
}
