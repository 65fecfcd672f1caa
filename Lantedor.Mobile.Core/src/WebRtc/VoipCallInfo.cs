namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// What the phone is told about a call that became active.
    /// </summary>
    public sealed class VoipCallInfo
    {
        public VoipCallInfo(DateTime startTime)
        {
            StartTime = startTime;
        }

        /// <summary>
        /// Gets when the call started, in UTC.
        /// </summary>
        public DateTime StartTime { get; }
    }
}
