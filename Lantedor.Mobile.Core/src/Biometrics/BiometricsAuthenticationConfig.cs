namespace Lantedor.Mobile.Core.Biometrics
{
    /// <summary>
    /// What a biometric prompt shows and how long its success may be reused.
    /// </summary>
    public class BiometricsAuthenticationConfig
    {
        /// <summary>
        /// Initializes the configuration.
        /// </summary>
        public BiometricsAuthenticationConfig(string title, string reason, TimeSpan? authenticationResultReuseTimeSpan = null)
        {
            Title = title;
            Reason = reason;
            AuthenticationResultReuseTimeSpan = authenticationResultReuseTimeSpan;
        }

        /// <summary>
        /// Gets the prompt's title.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Gets why the user is asked.
        /// </summary>
        public string Reason { get; }

        /// <summary>
        /// Gets how long a recent success is reused instead of prompting again.
        /// </summary>
        public TimeSpan? AuthenticationResultReuseTimeSpan { get; }
    }
}
