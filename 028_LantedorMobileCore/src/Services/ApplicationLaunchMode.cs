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
        /// Started to show a call.
        /// </summary>
        CALL_MODE,

        /// <summary>
        /// Started by an incoming call.
        /// </summary>
        IncomingCall,

        /// <summary>
        /// Started by an incoming VoIP push call.
        /// </summary>
        IncomingVoIPCall,
    }
}
