namespace Lantedor.Mobile.Core.Biometrics
{
    /// <summary>
    /// The phone's biometric check (fingerprint, face) of the user.
    /// </summary>
    public interface IBiometricsService
    {
        /// <summary>
        /// Whether the phone can check the user biometrically: it has a sensor and the user enrolled.
        /// </summary>
        bool IsAvailable();

        /// <summary>
        /// Asks the user to authenticate biometrically with the prompt of
        /// <paramref name="biometricsAuthenticationConfig"/> (default texts when null).
        /// </summary>
        Task<BiometricsAuthenticationResult> AuthenticateAsync(BiometricsAuthenticationConfig biometricsAuthenticationConfig = null);
    }
}
