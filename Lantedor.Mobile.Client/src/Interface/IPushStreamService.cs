using System.Threading.Tasks;

namespace Lantedor.Mobile.Interface
{
    /// <summary>
    /// Opens upload streams to the mobile server.
    /// </summary>
    public interface IPushStreamService
    {
        /// <summary>
        /// Starts a request whose body is written over time through the returned stream; disposing
        /// the stream ends the request. Null when the stream could not be opened.
        /// </summary>
        Task<System.IO.Stream> StartStreamAsync(string uri);
    }
}
