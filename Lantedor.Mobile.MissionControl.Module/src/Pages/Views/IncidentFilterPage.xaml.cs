/*
 * MAUI content page whose controls come entirely from its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public sealed partial class IncidentFilterPage : ContentPage
{
    public IncidentFilterPage()
    {
        // Loads the XAML layout; named elements are null before this call.
        InitializeComponent();
    }
}
