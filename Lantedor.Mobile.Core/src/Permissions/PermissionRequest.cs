namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// The outcome of asking the user for a device permission.
    /// </summary>
    public sealed class PermissionRequest
    {
        /// <summary>
        /// Gets or sets which permission was asked for.
        /// </summary>
        public Permission Permission { get; set; }

        /// <summary>
        /// Gets or sets whether the user granted it.
        /// </summary>
        public bool IsGranted { get; set; }
    }
}
