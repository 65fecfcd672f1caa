/*
 * Code-behind for a XAML resource dictionary, filled from its markup when constructed.
 */
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class LocationChangedTemplate : ResourceDictionary
{
    public LocationChangedTemplate()
    {
        // Without this call the dictionary stays empty.
        InitializeComponent();
    }
}
