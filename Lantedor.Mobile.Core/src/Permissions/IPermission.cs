namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// One device permission, to check or request.
    /// </summary>
    public interface IPermission
    {
        /// <summary>
        /// Gets which permission this is.
        /// </summary>
        Permission Permission { get; }

        /// <summary>
        /// Shows <paramref name="rationale"/> to the user at <paramref name="timing"/> when
        /// requesting; returns this permission.
        /// </summary>
        IPermission WithRationale(string rationale, RationaleTiming timing);

        /// <summary>
        /// Gets the permission's status without asking the user.
        /// </summary>
        Task<PermissionStatus> CheckStatusAsync();

        /// <summary>
        /// Asks the user for the permission when it is not granted yet, and returns its status.
        /// </summary>
        Task<PermissionStatus> RequestAsync();
    }
}
