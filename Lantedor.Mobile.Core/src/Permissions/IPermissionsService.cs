namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// Gives the device permissions. The platform head registers the implementation.
    /// </summary>
    public interface IPermissionsService
    {
        /// <summary>
        /// Gets <paramref name="permission"/> to check or request.
        /// </summary>
        IPermission GetPermission(Permission permission);

        /// <summary>
        /// Gets <paramref name="permission"/> to check or request (same as
        /// <see cref="GetPermission"/>).
        /// </summary>
        IPermission Permission(Permission permission);

        /// <summary>
        /// Explains with <paramref name="message"/> why <paramref name="permission"/> is needed and
        /// offers to open the application's settings to grant it.
        /// </summary>
        Task AskToGoToPermissionSettingsAsync(Permission permission, string message);
    }
}
