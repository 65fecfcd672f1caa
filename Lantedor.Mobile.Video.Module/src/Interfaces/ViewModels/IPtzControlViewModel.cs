using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Video.Interfaces.ViewModels;

/// <summary>
/// View model for the ptz control.
/// </summary>
public interface IPtzControlViewModel :
    IViewModel,
    IDestructible,
    INotifyPropertyChanged,
    INavigatedAware,
    IInitializeAsync,
    IConfirmNavigation
{
    /// <summary>
    /// Gets a value indicating whether this instance can use ptz.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance can use ptz; otherwise, <c>false</c>.
    /// </value>
    bool CanUsePtz { get; }

    /// <summary>
    /// True when the camera supports only focus and iris, with no pan, tilt or zoom, so a reduced
    /// control layout is used.
    /// </summary>
    bool CanOnlyFocusAndIris { get; }

    /// <summary>
    /// Controls whether the PTZ panel is visible; setting it does not change CanUsePtz.
    /// </summary>
    bool Show { get; set; }

    void SetPTZControllable(IPTZControl ptzControl);
    void SetPTZSupport(IPTZSupport ptzSupport);
}
