namespace Lantedor.Mobile.Core.SDP
{
    /// <summary>
    /// The direction of an SDP media stream, from its "a=sendrecv", "a=sendonly", "a=recvonly" or
    /// "a=inactive" attribute.
    /// </summary>
    public enum MediaStreamStatusEnum
    {
        SendReceive,
        SendOnly,
        ReceiveOnly,
        Inactive,
    }
}
