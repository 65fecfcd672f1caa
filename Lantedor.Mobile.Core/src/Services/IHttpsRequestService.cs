namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Sends plain web requests outside the Security Center client, such as to read a server's clock.
    /// </summary>
    public interface IHttpsRequestService
    {
        /// <summary>
        /// Sends a GET request to <paramref name="url"/> and gives the response; the caller disposes it.
        /// </summary>
        Task<HttpResponseMessage> GetAsync(string url, CancellationToken cancellationToken);
    }
}
