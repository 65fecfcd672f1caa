/*
 * MAUI content page whose constructor only builds its XAML-declared interface.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class LatestActivityPage : ContentPage
{
    public LatestActivityPage()
    {
        InitializeComponent();
    }
}
