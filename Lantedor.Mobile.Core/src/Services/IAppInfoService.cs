namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Describes the installed application. The platform head registers the implementation.
    /// </summary>
    public interface IAppInfoService
    {
        /// <summary>
        /// Gets the application's version as shown to the user.
        /// </summary>
        string AppVersionString { get; }

        /// <summary>
        /// Gets the application's package name.
        /// </summary>
        string PackageName { get; }
    }
}
