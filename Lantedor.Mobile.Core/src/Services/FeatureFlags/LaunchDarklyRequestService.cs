namespace Lantedor.Mobile.Core.Services.FeatureFlags
{
    /// <summary>
    /// <see cref="ILaunchDarklyRequestService"/> without a remote flag source: every flag takes its
    /// default value, off, and none is known.
    /// </summary>
    public sealed class LaunchDarklyRequestService : ILaunchDarklyRequestService
    {
        /// <inheritdoc />
        public bool EvaluateBoolVariation(string flagKey) => false;

        /// <inheritdoc />
        public IDictionary<string, bool> GetAllBoolFlags() => new Dictionary<string, bool>();
    }
}
