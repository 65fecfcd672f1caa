/*
 * Code-behind for a MAUI data template that loads its item layout from XAML through
 * InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class IncidentItemTemplate : DataTemplate
{
    public IncidentItemTemplate()
    {
        InitializeComponent();
    }
}
