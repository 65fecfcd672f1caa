namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Reads the remote feature flags.
    /// </summary>
    public interface ILaunchDarklyRequestService
    {
        /// <summary>
        /// Gets the value of the flag <paramref name="flagKey"/> (false when unknown).
        /// </summary>
        bool EvaluateBoolVariation(string flagKey);

        /// <summary>
        /// Gets every known flag with its value.
        /// </summary>
        IDictionary<string, bool> GetAllBoolFlags();
    }
}
