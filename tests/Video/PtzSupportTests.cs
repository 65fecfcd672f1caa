using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Video;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Video.Extensions;
using Lantedor.Mobile.Video.Helpers;
using Lantedor.Mobile.Video.Models;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Tests.Video;

/// <summary>
/// Which PTZ controls a camera offers the operator: the camera's reported command bit map (one hex
/// digit per four commands) and the operator's PTZ privileges.
/// </summary>
public class PtzSupportTests
{
    /// <summary>
    /// Each GUID is a privilege identifier that the tests add to the granted set; the constant
    /// names say which PTZ control it is meant to unlock.
    /// </summary>
    private const string Presets = "{22750895-0efa-421f-aac3-0935ebebe3a2}";
    private const string FocusAndIris = "{acaa8270-2deb-4654-860f-c027acfed80d}";
    private const string BasicPtz = "{b04cddbe-b774-4735-ac7d-32c1adbabd2b}";
    /// <summary>
    /// Servers at this version have their capability map checked; the older-server test uses 2.1,
    /// which falls below it.
    /// </summary>
    private static readonly Version RestWithPtz = new(2, 1, 1, 0);

    private static CameraEntity.PtzCapabilitiesInfo Capabilities(string commands, int presetBase = 0) =>
        new() { SupportedCommands = commands, PresetBase = presetBase };

    private static CameraPTZSupport Support(string subType, CameraEntity.PtzCapabilitiesInfo capabilities, Version restVersion, params string[] privileges)
    {
        var (camera, calls) = Recorder.Create<ICameraEntity>();
        calls.Answers["get_CameraSubType"] = _ => subType;
        calls.Answers[nameof(ICameraEntity.GetPtzCapabilitiesAsync)] = _ => Task.FromResult<IPtzCapabilitiesInfo>(capabilities);
        var granted = new EntityPrivilegeData(camera);
        foreach (var privilege in privileges) granted.GrantedPrivileges.Add(new Guid(privilege));

        var support = new CameraPTZSupport();
        support.Initialize(camera, granted, restVersion);
        return support;
    }

    [Fact]
    public void The_bit_map_tells_each_command_and_zoom_needs_only_a_map()
    {
        // Digit 0: commands 0-3 (bit 8 = 0 ... bit 1 = 3); 'A' = 1010 marks commands 8 and 10.
        var caps = Capabilities("10A");
        // '1' is 0001, so only its lowest bit is set: command 3 in the first group of four.
        // StopZoom is not in that bit, so it stays off.
        Assert.True(caps.IsSupportedCommand(PtzCommandType.StartPanTilt));
        Assert.False(caps.IsSupportedCommand(PtzCommandType.StopZoom));
        Assert.True(caps.IsSupportedCommand(PtzCommandType.StartIris));
        Assert.False(caps.IsSupportedCommand(PtzCommandType.StopIris));
        Assert.True(caps.IsSupportedCommand(PtzCommandType.StartFocus));
        // Home is command 20, which lies in digit 5, so a three-digit map leaves it unsupported.
        Assert.False(caps.IsSupportedCommand(PtzCommandType.Home));
        // Zoom only needs a map to be present, even one of all zeros; an empty string counts as no
        // map.
        Assert.True(Capabilities("0").IsSupportedCommand(PtzCommandType.StartZoom));
        Assert.False(Capabilities("").IsSupportedCommand(PtzCommandType.StartZoom));
    }

    [Fact]
    public void A_ptz_camera_offers_the_controls_both_supported_and_granted()
    {
        // Pan-tilt, iris, focus and home (command 20: digit 5, bit 8).
        var caps = Capabilities("10A008", presetBase: 1);

        var all = Support("PTZCamera", caps, RestWithPtz, Presets, FocusAndIris, BasicPtz);
        Assert.True(all.CanUsePanTilt && all.CanUseZoom && all.CanUseFocus && all.CanUseIris && all.CanUsePresets);
        // The preset base reported by the camera passes through unchanged when presets are
        // available.
        Assert.Equal(1, all.PresetBase);

        var basic = Support("PTZCamera", caps, RestWithPtz, BasicPtz);
        Assert.True(basic.CanUsePanTilt && basic.CanUseZoom);
        Assert.False(basic.CanUseFocus || basic.CanUseIris || basic.CanUsePresets);

        // "1" marks only pan-tilt, so focus, iris and presets stay off even with every privilege
        // granted.
        var panOnly = Support("PTZCamera", Capabilities("1"), RestWithPtz, Presets, FocusAndIris, BasicPtz);
        Assert.True(panOnly.CanUsePanTilt);
        Assert.False(panOnly.CanUseFocus || panOnly.CanUseIris || panOnly.CanUsePresets);

        // Focus and iris need the basic PTZ privilege too.
        var noBasic = Support("PTZCamera", caps, RestWithPtz, FocusAndIris);
        Assert.False(noBasic.CanUseFocus || noBasic.CanUseIris || noBasic.CanUseZoom);
    }

    [Fact]
    public void Older_servers_go_by_privileges_alone_and_fixed_cameras_offer_nothing()
    {
        // Version 2.1 is below RestWithPtz, so the empty map is ignored and privileges alone
        // decide. Without BasicPtz, zoom and pan-tilt stay off, and the reported preset base of 1
        // is not used.
        var older = Support("PTZCamera", Capabilities("", presetBase: 1), new Version(2, 1), Presets, FocusAndIris);
        Assert.True(older.CanUsePresets && older.CanUseFocus && older.CanUseIris);
        Assert.False(older.CanUseZoom || older.CanUsePanTilt);
        Assert.Equal(0, older.PresetBase);

        // A fixed camera offers nothing even with a full map and every privilege, so the subtype
        // gates everything else.
        var fixedCamera = Support("FixedCamera", Capabilities("FFFFFF"), RestWithPtz, Presets, FocusAndIris, BasicPtz);
        Assert.False(fixedCamera.CanUsePanTilt || fixedCamera.CanUseZoom || fixedCamera.CanUseFocus || fixedCamera.CanUseIris || fixedCamera.CanUsePresets);
    }

    [Fact]
    public void A_failed_capability_query_leaves_no_ptz_and_throws_nothing_to_the_app()
    {
        var (camera, calls) = Recorder.Create<ICameraEntity>();
        calls.Answers["get_CameraSubType"] = _ => "PTZCamera";
        calls.Answers[nameof(ICameraEntity.GetPtzCapabilitiesAsync)] = _ => Task.FromException<IPtzCapabilitiesInfo>(new HttpRequestException("offline"));
        var granted = new EntityPrivilegeData(camera);
        foreach (var privilege in new[] { Presets, FocusAndIris, BasicPtz }) granted.GrantedPrivileges.Add(new Guid(privilege));

        // An async void method hands an escaping exception to the current context, as the app's UI
        // thread would get it.
        var previous = SynchronizationContext.Current;
        var context = new PostedExceptions();
        SynchronizationContext.SetSynchronizationContext(context);
        var support = new CameraPTZSupport();
        try
        {
            support.Initialize(camera, granted, RestWithPtz);
        }
        finally
        {
            // Restored in finally so that later tests on this thread do not run under the
            // collecting context.
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        // An empty list means the failed query was handled inside Initialize rather than escaping
        // to the UI context.
        Assert.Empty(context.Thrown);
        Assert.False(support.CanUsePanTilt || support.CanUseZoom || support.CanUseFocus || support.CanUseIris || support.CanUsePresets);
        Assert.Equal(0, support.PresetBase);
    }

    /// <summary>
    /// Runs each posted callback inline and records whatever it throws, instead of letting the
    /// exception crash the process. Only Post is overridden.
    /// </summary>
    private sealed class PostedExceptions : SynchronizationContext
    {
        public List<Exception> Thrown { get; } = [];

        public override void Post(SendOrPostCallback callback, object? state)
        {
            try { callback(state); }
            catch (Exception e) { Thrown.Add(e); }
        }
    }

    [Fact]
    public async Task Ptz_commands_before_a_control_is_set_are_ignored()
    {
        // The model has no control attached; the test passes as long as neither call throws.
        var model = new PtzControlModel();

        await model.HandlePTZCommand(PTZCommand.ZoomIn);
        await model.GoToPreset(1);
    }

    [Fact]
    public void Motion_colour_grows_with_the_motion_level()
    {
        // Level 0 gives full transparency, 51 (a fifth of 255) gives partial alpha, and 255 gives
        // alpha 1 to three decimals.
        Assert.Equal(0f, new MotionEventModel(DateTime.UtcNow, TimeSpan.FromSeconds(1), 0).Color.Alpha);
        Assert.True(new MotionEventModel(DateTime.UtcNow, TimeSpan.FromSeconds(1), 51).Color.Alpha < 1f);
        Assert.Equal(1.0, new MotionEventModel(DateTime.UtcNow, TimeSpan.FromSeconds(1), 255).Color.Alpha, 3);
    }

    [Fact]
    public void A_missing_stream_usage_is_remote()
    {
        Assert.Equal(VideoStreamUsage.Remote, VideoStreamUsageConvert.From(null));
    }

    [Theory]
    [InlineData(true, false, true, true)]
    [InlineData(true, true, false, false)]
    [InlineData(false, true, false, true)]
    [InlineData(false, false, true, false)]
    public void The_live_watermark_flag_decides_in_live_and_the_playback_flag_outside_it(bool isLive, bool canPlaybackOffline, bool watermarkLiveEnabled, bool shown)
    {
        // The values are passed in the order isLive, canPlaybackOffline, watermarkLiveEnabled. In
        // live view the third value decides, as rows one and two show; outside live view the
        // second decides.
        var visible = new Lantedor.Mobile.Video.Converters.CameraWatermarkVisibilityConverter()
            .Convert([isLive, canPlaybackOffline, watermarkLiveEnabled], typeof(bool), null, null);

        Assert.Equal(shown, visible);
    }
}
