namespace Lantedor.Mobile.Core.Enums
{
    /// <summary>
    /// The phone's answer to a request to show an incoming call. The phone and the application name
    /// some answers differently; those names share a value.
    /// </summary>
    public enum IncomingCallResponseCode
    {
        /// <summary>
        /// The call was shown and answered.
        /// </summary>
        Approved,

        /// <summary>
        /// Same as <see cref="Approved"/>.
        /// </summary>
        Success = Approved,

        /// <summary>
        /// The user declined the call.
        /// </summary>
        Rejected,

        /// <summary>
        /// Same as <see cref="Rejected"/>.
        /// </summary>
        RejectedByUser = Rejected,

        /// <summary>
        /// The call could not be shown: the request lacked what the phone needs or was refused.
        /// </summary>
        AdditionalArgumentsNeeded,

        /// <summary>
        /// Same as <see cref="AdditionalArgumentsNeeded"/>.
        /// </summary>
        Ignored = AdditionalArgumentsNeeded,

        /// <summary>
        /// The call is being ended while the request was pending.
        /// </summary>
        CallBeingEnded,

        /// <summary>
        /// Same as <see cref="CallBeingEnded"/>.
        /// </summary>
        Ended = CallBeingEnded,
    }
}
