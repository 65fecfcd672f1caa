namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Whether the application is in a call, and how it shows it.
    /// </summary>
    public enum AppCallState
    {
        /// <summary>
        /// No call.
        /// </summary>
        Normal,

        /// <summary>
        /// A call is going on while the call screen is not shown.
        /// </summary>
        OnCall,

        /// <summary>
        /// A call is going on and its screen is shown.
        /// </summary>
        InCallForeground,
    }
}
