/*
 * Finds the style stored under "ControlStyle" by checking this grid's own resources first, then
 * the application's, and returns null when neither has one.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Converters;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Video.Controls.Views;

public partial class VideoPlayerControls : Grid
{
    private const string ControlStyleKey = "ControlStyle";

    private Style FindControlStyle()
    {
        if (Resources != null && Resources.TryGetValue(ControlStyleKey, out var localStyle))
        {
            // A local entry that is not a Style gives null here, and the application resources are
            // then not checked.
            return localStyle as Style;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(ControlStyleKey, out var appStyle))
        {
            return appStyle as Style;
        }

        return null;
    }
}
