/*
 * Each advanced setting is a static, get-only Setting property, built once when the class is first
 * used. It pairs the setting's name, taken from the property itself with nameof, with a typed
 * default. Callers share these instances, so a setting's default and name live in one place. The
 * generic type fixes what kind of value each setting holds: bool, Color, double, int, string or
 * TimeSpan.
 */
using Lantedor.Workspace.Data;

namespace Lantedor.Workspace;

/// <summary>
/// The advanced settings a role can set for its mobile users, with the value each has when the
/// role does not set it.
/// </summary>
public static class AdvancedSettingDefinitions
{
    /// <summary>
    /// Because the name comes from nameof, renaming a property also renames the setting it passes
    /// to Setting, so the property and the name cannot drift apart.
    /// </summary>
    public static Setting<bool> BetaH264 { get; } = new(nameof(BetaH264), false);

    public static Setting<Color> CameraWatermarkColor { get; } = new(nameof(CameraWatermarkColor), Colors.White);

    public static Setting<double> CameraWatermarkOpacity { get; } = new(nameof(CameraWatermarkOpacity), 0.3);

    /// <summary>
    /// The literal 0 is an int; the target-typed new converts it to the double 0.0, just as 15
    /// becomes 15.0 for MultiVideoFrameRateLock.
    /// </summary>
    public static Setting<double> CameraWatermarkRotation { get; } = new(nameof(CameraWatermarkRotation), 0);

    public static Setting<bool> CanShowOfflineEntities { get; } = new(nameof(CanShowOfflineEntities), true);

    /// <summary>
    /// TimeSpan settings such as this one and SleepGracePeriod hold durations directly, while int
    /// settings carry their unit in the name where they have one: seconds, minutes, meters or km.
    /// </summary>
    public static Setting<TimeSpan> DelayResumingFromBackground { get; } = new(nameof(DelayResumingFromBackground), TimeSpan.Zero);

    public static Setting<string> DirectoryFriendlyName { get; } = new(nameof(DirectoryFriendlyName), string.Empty);

    public static Setting<bool> ForceMJpeg { get; } = new(nameof(ForceMJpeg), false);

    public static Setting<bool> ForceMultiVideoStreamSelectionStrategyToLow { get; } = new(nameof(ForceMultiVideoStreamSelectionStrategyToLow), false);

    public static Setting<bool> IsCameraWatermarkShownOnPlayback { get; } = new(nameof(IsCameraWatermarkShownOnPlayback), false);

    public static Setting<bool> IsCameraWatermarkShownOnSnapshot { get; } = new(nameof(IsCameraWatermarkShownOnSnapshot), false);

    public static Setting<bool> IsCameraWatermarkShownWhenLive { get; } = new(nameof(IsCameraWatermarkShownWhenLive), false);

    public static Setting<bool> IsCameraWatermarkTripledOnZoom { get; } = new(nameof(IsCameraWatermarkTripledOnZoom), false);

    public static Setting<bool> MapSupportShapes { get; } = new(nameof(MapSupportShapes), true);

    public static Setting<int> MaxItemsUnderClusterToExplode { get; } = new(nameof(MaxItemsUnderClusterToExplode), 10);

    public static Setting<int> MaxLivestreamSequenceLengthOverrideInMinutes { get; } = new(nameof(MaxLivestreamSequenceLengthOverrideInMinutes), 0);

    public static Setting<int> MaxNumberAreaViewEntities { get; } = new(nameof(MaxNumberAreaViewEntities), 100);

    public static Setting<int> MaxNumberReportResults { get; } = new(nameof(MaxNumberReportResults), 100);

    public static Setting<int> MinClusterSize { get; } = new(nameof(MinClusterSize), 2);

    public static Setting<double> MultiVideoFrameRateLock { get; } = new(nameof(MultiVideoFrameRateLock), 15);

    /// <summary>
    /// The three NotificationFlood settings default to the ints 10, 10 and 60; the last two are in
    /// seconds, as their names state.
    /// </summary>
    public static Setting<int> NotificationFloodSuspendThreasholdCheckCount { get; } = new(nameof(NotificationFloodSuspendThreasholdCheckCount), 10);

    public static Setting<int> NotificationFloodSuspendThreasholdCheckInSeconds { get; } = new(nameof(NotificationFloodSuspendThreasholdCheckInSeconds), 10);

    public static Setting<int> NotificationFloodSuspendTimeoutInSeconds { get; } = new(nameof(NotificationFloodSuspendTimeoutInSeconds), 60);

    public static Setting<int> RowSize { get; } = new(nameof(RowSize), 48);

    public static Setting<bool> SecureBackgroundBypass { get; } = new(nameof(SecureBackgroundBypass), false);

    public static Setting<TimeSpan> SleepGracePeriod { get; } = new(nameof(SleepGracePeriod), TimeSpan.FromSeconds(30));

    public static Setting<bool> SupportsStreetView { get; } = new(nameof(SupportsStreetView), true);

    /// <summary>
    /// TrackingRefreshDelayInSeconds and TrackingRefreshMinDistanceInMeters both default to 10, but
    /// in different units, seconds and meters.
    /// </summary>
    public static Setting<int> TrackingRefreshDelayInSeconds { get; } = new(nameof(TrackingRefreshDelayInSeconds), 10);

    public static Setting<int> TrackingRefreshMinDistanceInMeters { get; } = new(nameof(TrackingRefreshMinDistanceInMeters), 10);

    /// <summary>Widest view (km) of a geolocalized map whose objects are shown; 0: no limit.</summary>
    public static Setting<int> ViewEntityDistanceInKm { get; } = new(nameof(ViewEntityDistanceInKm), 0);

    /// <summary>Most objects a map shows at once.</summary>
    public static Setting<int> ViewEntityMaxCount { get; } = new(nameof(ViewEntityMaxCount), 1000);
}
