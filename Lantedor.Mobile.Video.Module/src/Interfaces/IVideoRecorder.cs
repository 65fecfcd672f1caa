namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Provide manual video recording capabilities.
/// </summary>
public interface IVideoRecorder
{
    /// <summary>
    /// Gets a value indicating whether this instance can manually record.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can manually record; otherwise, <c>false</c>.
    /// </value>
    bool CanManuallyRecord { get; }

    /// <summary>
    /// Gets a value indicating whether this instance is recording manually.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is recording; otherwise, <c>false</c>.
    /// </value>
    bool IsRecording { get; }

    /// <summary>
    /// Occurs when is recording changes.
    /// </summary>
    event EventHandler<bool>? IsRecordingChanged;

    /// <summary>
    /// Occurs when can manually record changes.
    /// </summary>
    event EventHandler<bool>? CanManuallyRecordChanged;

    /// <summary>
    /// Start manually recording
    /// </summary>
    Task StartRecordingAsync();

    /// <summary>
    /// Stop manually recording
    /// </summary>
    Task StopRecordingAsync();
}
