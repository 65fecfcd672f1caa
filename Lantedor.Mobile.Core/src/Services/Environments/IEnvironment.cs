namespace Lantedor.Mobile.Core.Services.Environments
{
    /// <summary>
    /// An environment the application can run in (development, production...).
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// Gets the environment's name.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Whether the application runs in this environment.
        /// </summary>
        bool IsActive();
    }
}
