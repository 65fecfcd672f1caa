namespace Lantedor.Mobile.Sipelia.Data.API
{
    /// <summary>
    /// Values are explicit, and a default (zero) value reads as Unknown.
    /// </summary>
    public enum RejectCode
    {
        /// <summary>
        /// unknown error
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// callee rejected the call
        /// </summary>
        CalleeRejected = 1,

        /// <summary>
        /// client has encountered a fatal exception trying to launch the call
        /// </summary>
        LaunchCallException = 2,
    }
}
