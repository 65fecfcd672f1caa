namespace Lantedor.Mobile.General.Common
{
    /// <summary>
    /// Utility class to test URLs.
    /// </summary>
    public static class WebPageUtils
    {
        /// <summary>
        /// Returns a completed URL.
        /// </summary>
        /// <param name="url">Url that might or might not started with "http://".</param>
        /// <returns>A completed "http://" url.</returns>
        public static string MakeCompatible(string url)
        {
            if (!url.ToLower().StartsWith("http") && !url.ToLower().StartsWith("https") && !url.StartsWith("\\\\"))
                return url.Insert(0, "http://");

            return url;
        }
    }
}
