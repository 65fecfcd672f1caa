using System.ComponentModel;

namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Provide PTZ support capability
/// </summary>
public interface IPTZSupport : INotifyPropertyChanged
{
    /// <summary>
    /// Gets a value indicating whether this camera can use focus ptz
    /// </summary>
    /// <value>
    ///   <c>true</c> if this camera can use focus; otherwise, <c>false</c>.
    /// </value>
    bool CanUseFocus { get; }

    /// <summary>
    /// Gets a value indicating whether this camera can use iris ptz
    /// </summary>
    /// <value>
    ///   <c>true</c> if this camera can use iris; otherwise, <c>false</c>.
    /// </value>
    bool CanUseIris { get; }

    /// <summary>
    /// Gets a value indicating whether this camera can use pan tilt ptz
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can use pan tilt; otherwise, <c>false</c>.
    /// </value>
    bool CanUsePanTilt { get; }

    /// <summary>
    /// Gets a value indicating whether this camera can use zoom ptz
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can use zoom; otherwise, <c>false</c>.
    /// </value>
    bool CanUseZoom { get; }

    /// <summary>
    /// Gets a value indicating whether this camera can use preset ptz
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can use preset; otherwise, <c>false</c>.
    /// </value>
    bool CanUsePresets { get; }

    /// <summary>
    /// Gets the preset base. The first preset number value on the camera.
    /// </summary>
    /// <value>
    /// The preset base. 
    /// </value>
    int PresetBase { get; }
}
