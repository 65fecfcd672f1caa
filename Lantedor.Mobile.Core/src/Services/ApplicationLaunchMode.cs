namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Why the application was started or brought forward.
    /// </summary>
    public enum ApplicationLaunchMode
    {
        /// <summary>
        /// Started by the user.
        /// </summary>
        Default,

        /// <summary>
        /// Started by an incoming VoIP push call.
        /// </summary>
        IncomingVoIPCall,

        /// <summary>
        /// The same launch as <see cref="IncomingVoIPCall"/>, under the names other callers use.
        /// </summary>
        CALL_MODE = IncomingVoIPCall,
        IncomingCall = IncomingVoIPCall,
    }
}
