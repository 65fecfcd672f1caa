using System.Net;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Message and status code extraction helper (mobile-specific section of it).
    /// </summary>
    public interface IStatusCodeMessageExtractor
    {
        /// <summary>
        /// Extracts HTTP status code.
        /// </summary>
        /// <param name="code">HTTP status code.</param>
        /// <returns>Error message.</returns>
        string Extract(HttpStatusCode code);

        /// <summary>
        /// Extracts web exceptions.
        /// </summary>
        /// <param name="code">Web exception status.</param>
        /// <returns>Error message.</returns>
        string Extract(WebExceptionStatus code);

        /// <summary>
        /// Extracts logon response.
        /// </summary>
        /// <param name="logonResult">logon call result.</param>
        /// <returns>Error message.</returns>
        string InterpretLogonResult(string logonResult);
    }
}
