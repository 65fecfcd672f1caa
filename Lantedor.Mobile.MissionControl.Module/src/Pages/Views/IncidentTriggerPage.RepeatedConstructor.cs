/*
 * Constructs the page and loads its XAML-declared controls.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class IncidentTriggerPage : ContentPage 
{
    public IncidentTriggerPage()
    {
        // Named XAML elements are null until this call returns.
        InitializeComponent();
    }
}
