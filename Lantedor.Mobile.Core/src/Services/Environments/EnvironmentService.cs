namespace Lantedor.Mobile.Core.Services.Environments
{
    /// <summary>
    /// <see cref="IEnvironmentService"/> over the registered <see cref="IEnvironment"/>s, found by
    /// their <see cref="IEnvironment.Id"/>.
    /// </summary>
    public sealed class EnvironmentService : IEnvironmentService
    {
        /// <summary>
        /// Name of the Horizon environment.
        /// </summary>
        public const string HorizonEnvironmentId = "HORIZON";

        /// <summary>
        /// Name of the Horizon test environment.
        /// </summary>
        public const string HorizonTestEnvironmentId = "HORIZON_TEST";

        private readonly IServiceLocator _serviceLocator;
        private IReadOnlyList<IEnvironment> _environments;

        /// <summary>
        /// Initializes the service; the environments are read on first use.
        /// </summary>
        public EnvironmentService(IServiceLocator serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }

        private IReadOnlyList<IEnvironment> Environments =>
            _environments ??= _serviceLocator.LocateAll<IEnvironment>(LocateBehavior.AllAllowNull).Where(environment => environment is not null).ToList();

        /// <inheritdoc />
        public bool IsActive(CoreEnvironment environment) => IsActive(environment.ToString());

        /// <inheritdoc />
        public bool IsActive(string environmentId) =>
            Environments.Where(environment => string.Equals(environment.Id, environmentId, StringComparison.OrdinalIgnoreCase))
                .Any(environment => environment.IsActive());

        /// <inheritdoc />
        public bool IsHorizonEnvironmentActive() => IsActive(HorizonEnvironmentId);

        /// <inheritdoc />
        public bool IsHorizonTestEnvironmentActive() => IsActive(HorizonTestEnvironmentId);
    }
}
