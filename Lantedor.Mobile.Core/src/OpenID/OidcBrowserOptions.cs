namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// What an <see cref="IOidcBrowser"/> opens and where the sign-in flow ends.
    /// </summary>
    public class OidcBrowserOptions
    {
        /// <summary>
        /// Initializes empty options.
        /// </summary>
        public OidcBrowserOptions()
        {
        }

        /// <summary>
        /// Initializes the options with the page to open and the redirect that ends the flow.
        /// </summary>
        public OidcBrowserOptions(string startUrl, string endUrl)
        {
            StartUrl = startUrl;
            EndUrl = endUrl;
        }

        /// <summary>
        /// Gets or sets the address of the identity provider's sign-in page.
        /// </summary>
        public string StartUrl { get; set; }

        /// <summary>
        /// Gets or sets the redirect address that ends the flow.
        /// </summary>
        public string EndUrl { get; set; }
    }
}
