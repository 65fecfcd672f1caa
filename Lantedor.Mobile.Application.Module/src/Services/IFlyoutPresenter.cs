using System;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Decouples code from the FlyoutPage; SetFlyoutPage must run before IsPresented means anything.
/// </summary>
public interface IFlyoutPresenter
{
    /// <summary>
    /// Sets a value indicating if <see cref="FlyoutPage"/> is presented
    /// </summary>
    bool IsPresented { get; set; }

    void SetFlyoutPage(FlyoutPage flyoutPage);

    event EventHandler<FlyoutIsPresentedChangedEventArgs> IsPresentedChanged;
}
