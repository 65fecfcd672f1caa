namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// The end of a browser sign-in flow.
    /// </summary>
    public class OidcBrowserResult
    {
        /// <summary>
        /// Gets or sets how the flow ended.
        /// </summary>
        public OidcBrowserResultType ResultType { get; set; }

        /// <summary>
        /// Gets or sets the redirect address received, holding the response parameters.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// Gets or sets the error description when the flow failed.
        /// </summary>
        public string Error { get; set; }
    }
}
