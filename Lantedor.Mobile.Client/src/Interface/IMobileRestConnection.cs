namespace Lantedor.Mobile.Interface
{
    /// <summary>
    /// REST connection to the mobile server.
    /// </summary>
    public interface IMobileRestConnection
    {
        /// <summary>
        /// When set, requests go through web requests instead of the HTTP client.
        /// </summary>
        bool ShouldForceWebRequests { get; set; }
    }
}
