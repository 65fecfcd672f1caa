namespace Lantedor.Mobile.Core.Biometrics
{
    /// <summary>
    /// The outcome of a biometric prompt.
    /// </summary>
    public class BiometricsAuthenticationResult
    {
        /// <summary>
        /// Initializes the result.
        /// </summary>
        public BiometricsAuthenticationResult(bool authenticated, string errorMessage = null)
        {
            Authenticated = authenticated;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets whether the user was recognized.
        /// </summary>
        public bool Authenticated { get; }

        /// <summary>
        /// Gets the message telling why not, if any.
        /// </summary>
        public string ErrorMessage { get; }
    }
}
