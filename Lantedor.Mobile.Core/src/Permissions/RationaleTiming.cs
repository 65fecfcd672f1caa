namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// When the reason for a permission is shown to the user.
    /// </summary>
    public enum RationaleTiming
    {
        /// <summary>
        /// Before every request.
        /// </summary>
        Before,

        /// <summary>
        /// Only when the platform says the user should be told why (after a refusal).
        /// </summary>
        WhenRequired,
    }
}
