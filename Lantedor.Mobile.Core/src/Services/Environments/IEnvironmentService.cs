namespace Lantedor.Mobile.Core.Services.Environments
{
    /// <summary>
    /// Tells which environments the application runs in.
    /// </summary>
    public interface IEnvironmentService
    {
        /// <summary>
        /// Whether the environment registered for <paramref name="environment"/> is active; false
        /// when none is registered.
        /// </summary>
        bool IsActive(CoreEnvironment environment);

        /// <summary>
        /// Whether the environment registered with the name <paramref name="environmentId"/> is
        /// active; false when none is registered.
        /// </summary>
        bool IsActive(string environmentId);

        /// <summary>
        /// Whether the application runs as part of Horizon.
        /// </summary>
        bool IsHorizonEnvironmentActive();

        /// <summary>
        /// Whether the application runs against Horizon's test system.
        /// </summary>
        bool IsHorizonTestEnvironmentActive();
    }
}
