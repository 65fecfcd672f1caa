namespace Lantedor.Mobile.Core.Services.WebRtc
{
    public interface IWebRtcMicrophoneTrackCreatorService
    {
    }
}
