// Stands in for the phone and MAUI's Android platform: the call parts of the Android head (Telecom, WebRTC library, audio route, push service).
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.WebRtc;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// Registers the phone's call parts as the Android head does, and opens its push channel.
/// </summary>
public static class HostCallServices
{
    public static void Register(IContainerRegistry containerRegistry, HostOptions options, TextWriter output)
    {
        HostPushChannel.Start(options.Server, options.DataDirectory, output);
        var phoneLine = new HostPhoneLine(output);
        var tracks = new HostMediaTrackCreator();
        containerRegistry.RegisterInstance<INativeCallService>(new HostNativeCallService(output));
        containerRegistry.RegisterDelegate<IVoIPPushNotificationHandler>(_ => new HostVoIPPushNotificationHandler(output));
        containerRegistry.RegisterSingleton<IWebRtcPeerConnectionFactoryService, HostPeerConnectionFactory>();
        containerRegistry.Register<Lantedor.Mobile.UI.Video.IVideoDecoderFactory, HostVideoDecoderFactory>();
        containerRegistry.RegisterInstance<IWebRtcCameraTrackCreatorService>(tracks);
        containerRegistry.RegisterInstance<IWebRtcMicrophoneTrackCreatorService>(tracks);
        containerRegistry.RegisterInstance<ISpeakerphoneController>(phoneLine);
        containerRegistry.RegisterInstance<IScreenLockManagerService>(phoneLine);
        containerRegistry.RegisterInstance<ITelephonySystemInitializer>(phoneLine);
    }
}
