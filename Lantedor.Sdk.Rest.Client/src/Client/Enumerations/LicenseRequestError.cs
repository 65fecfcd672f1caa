namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Each value is a const string equal to its own name. Callers that compare them using the
    /// default string equality are case-sensitive, so a differently cased string will not match.
    /// </summary>
    public class LicenseRequestError
    {
        /// <summary>
        /// No information about the last license request.
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Error indicating that the license was not found.
        /// </summary>
        public const string NotFound = "NotFound";

        /// <summary>
        /// Error indicating that there were no access to the license.
        /// </summary>
        public const string AccessDenied = "AccessDenied";

        /// <summary>
        /// Error indicating that the licensed count was exceeded.
        /// </summary>
        public const string CountExceeded = "CountExceeded";

        /// <summary>
        /// List of error.
        /// </summary>
        public static System.Collections.Generic.List<string> Values { get; private set; } = new System.Collections.Generic.List<string>()
        {
            None,
            NotFound,
            AccessDenied,
            CountExceeded,
        };
    }
}
