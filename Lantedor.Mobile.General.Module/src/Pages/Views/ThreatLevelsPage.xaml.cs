/*
 * MAUI content page whose constructor builds its XAML-defined layout.
 */
using Microsoft.Maui.Controls;
using Lantedor.Mobile.General.Pages.ViewModels;

namespace Lantedor.Mobile.General.Pages.Views;

public partial class ThreatLevelsPage : ContentPage
{
    public ThreatLevelsPage()
	{
		// Creates the controls declared in the page's XAML markup.
		InitializeComponent();
    }
}
