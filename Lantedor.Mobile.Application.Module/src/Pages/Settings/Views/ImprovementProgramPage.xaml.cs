/*
 * Code-behind for a .NET MAUI page whose constructor only builds its XAML-declared content.
 */
using CommunityToolkit.Maui.Core.Extensions;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Application.Pages.Settings.Views;

public partial class ImprovementProgramPage : ContentPage
{
	public ImprovementProgramPage()
	{
		InitializeComponent();
	}
}
