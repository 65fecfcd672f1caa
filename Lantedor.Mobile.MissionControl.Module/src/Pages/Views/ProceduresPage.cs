/*
 * Builds a label that shows its bound item as text in the accent colour and, when tapped, hands
 * that item to the page view model's FollowLinkCommand.
 */
#pragma warning disable

namespace Lantedor.Mobile.MissionControl.Pages.Views
{
	using Microsoft.Maui;
	using Microsoft.Maui.Controls;

	using Lantedor.Mobile.MissionControl.Pages.ViewModels;
	using Lantedor.Mobile.UI.Behaviors;
	using Lantedor.Mobile.UI.Components;

	public partial class ProceduresPage : global::Microsoft.Maui.Controls.ContentPage
	{
		private static object CreateLinkLabel()
		{
			var label = new ExtendedLabel
			{
				HorizontalOptions = LayoutOptions.Start,
				Padding = new Thickness(0.0, 5.0, 0.0, 0.0),
			};

			label.SetBinding(Label.TextProperty, new Binding("."));

			// The label's own binding context is the item, so the command comes from the nearest
			// ancestor whose binding context is a ProceduresPageViewModel.
			var viewModelSource = new RelativeBindingSource(
				RelativeBindingSourceMode.FindAncestorBindingContext,
				typeof(ProceduresPageViewModel));
			label.SetBinding(TapGesture.CommandProperty, new Binding("FollowLinkCommand", source: viewModelSource));

			// Set as a dynamic resource, so the colour follows any later change to "Accent".
			label.SetDynamicResource(Label.TextColorProperty, "Accent");

			label.SetBinding(TapGesture.CommandParameterProperty, new Binding("."));

			return label;
		}
	}
}
