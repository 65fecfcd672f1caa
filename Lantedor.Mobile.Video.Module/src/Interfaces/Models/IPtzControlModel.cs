using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Interfaces.ViewModels;

namespace Lantedor.Mobile.Video.Interfaces.Models;

/// <summary>
/// Model for the ptz control
/// </summary>
public interface IPtzControlModel :
    IModel,
    INotifyPropertyChanged,
    IDisposable,
    IPTZControl,
    IPTZSupport
{
    /// <summary>
    /// Gets a value indicating whether this instance can use ptz
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can use ptz; otherwise, <c>false</c>.
    /// </value>
    bool CanUsePtz { get; }

    /// <summary>
    /// Sets the IPTZControllable associated to this model
    /// </summary>
    void SetPTZControllable(IPTZControl ptzControl);

    /// <summary>
    /// Sets the IPTZSupport associated to this model
    /// </summary>
    void SetPTZSupport(IPTZSupport ptzSupport);
}
