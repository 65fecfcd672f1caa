using System.ComponentModel;
using System.Windows.Input;

namespace Lantedor.Mobile.Video.Interfaces.ViewModels;

/// <summary>
/// A pluggable action in the player; property changes let the UI update CanUse and the icon.
/// </summary>
public interface IVideoPlayerExtraOptions : INotifyPropertyChanged
{
    /// <summary>
    /// Gets the name of the extra video player option displayed in the UI
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the URL for the icon associated with this video player option
    /// </summary>
    string Icon { get; }

    /// <summary>
    /// Gets a value indicating whether the associated icon should be included in the video player footer with the other icons or part of the dropdown list.
    /// </summary>
    bool ShowAsControl { get; }

    /// <summary>
    /// Gets a value indicating if this video player option can be used.
    /// </summary>
    bool CanUse { get; }

    /// <summary>
    /// Gets command associated with this video player option
    /// </summary>
    ICommand Command { get; }
}
