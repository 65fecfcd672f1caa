namespace Lantedor.Mobile.Video.Controls.Views;

using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Microsoft.Maui.Controls;

/// <summary>
/// Represents the video player controls view.
/// </summary>
public partial class VideoPlayerControls : Grid
{
	/// <summary>
	/// Creates the template that shows an extra player option as a button.
	/// </summary>
	private DataTemplate CreateExtraOptionTemplate()
	{
		return new DataTemplate(CreateExtraOptionButton);
	}

	/// <summary>
	/// Creates the button bound to an <see cref="IVideoPlayerExtraOptions"/> item.
	/// </summary>
	private object CreateExtraOptionButton()
	{
		var button = new Button();
		// OneTime reads Command once when the item is bound, so replacing the option's Command
		// later will not reach the button.
		button.SetBinding(Button.CommandProperty, new Binding(nameof(IVideoPlayerExtraOptions.Command), BindingMode.OneTime));
		button.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(IVideoPlayerExtraOptions.CanUse)));
		button.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(IVideoPlayerExtraOptions.ShowAsControl)));
		// The lookup runs when each button is created, walking this view's ancestors and then the
		// application, so nearer resources win; a missing or non-Style entry leaves the style
		// null.
		button.Style = FindStaticResource("ControlStyle") as Style;
		// Icon goes into Text, so the icon comes from the style's font.
		button.SetBinding(Button.TextProperty, new Binding(nameof(IVideoPlayerExtraOptions.Icon)));
		return button;
	}

	/// <summary>
	/// Looks a resource up in this view, its parents and then the application.
	/// </summary>
	private object FindStaticResource(string key)
	{
		for (Element element = this; element != null; element = element.Parent)
		{
			if (element is VisualElement visual && visual.Resources.TryGetValue(key, out var value))
			{
				return value;
			}
		}

		var application = Application.Current;
		if (application != null && application.Resources.TryGetValue(key, out var applicationValue))
		{
			return applicationValue;
		}

		// Null here means the key exists nowhere along the chain.
		return null;
	}
}
