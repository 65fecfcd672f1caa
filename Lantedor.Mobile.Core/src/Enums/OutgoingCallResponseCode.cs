namespace Lantedor.Mobile.Core.Enums
{
    /// <summary>
    /// The phone's answer to a request to place an outgoing call. The phone and the application name
    /// some answers differently; those names share a value.
    /// </summary>
    public enum OutgoingCallResponseCode
    {
        /// <summary>
        /// The call was placed.
        /// </summary>
        Approved,

        /// <summary>
        /// Same as <see cref="Approved"/>.
        /// </summary>
        Success = Approved,

        /// <summary>
        /// The phone refused or failed to place the call.
        /// </summary>
        NotPermitted,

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
