namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// Thrown when work needs a permission the user did not grant.
    /// </summary>
    public class PermissionNotGrantedException : Exception
    {
        /// <summary>
        /// Initializes the exception.
        /// </summary>
        public PermissionNotGrantedException(string message) : base(message)
        {
        }
    }
}
