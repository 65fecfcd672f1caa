/*
 * Builds, in code, the row view shown for each location search result on the search page. Each row
 * is a transparent grid whose tap runs the page view model's select command with the row's own
 * item. The row holds a title, then an optional details line with the distance, then a separator.
 * Converters are looked up by key through FindStaticResource, which checks the page's resources
 * before the application's.
 */
namespace Lantedor.Mobile.Maps.Pages.Views;

using global::System.Collections.Generic;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Graphics;
using global::Lantedor.Mobile.Maps.Pages.ViewModels;
using global::Lantedor.Mobile.UI.Components;

public partial class SearchPage : global::Microsoft.Maui.Controls.ContentPage
{
	private object LoadSearchResultTemplate()
	{
		var rowGrid = new Grid
		{
			StyleClass = new List<string> { "RowSize" },
			BackgroundColor = Colors.Transparent,
			ColumnSpacing = 0.0
		};

		var tapGestureRecognizer = new TapGestureRecognizer();
		// The row's binding context is the result item, so the command is taken from the nearest
		// ancestor whose binding context is a SearchPageViewModel.
		tapGestureRecognizer.SetBinding(
			TapGestureRecognizer.CommandProperty,
			new Binding(
				"SelectResultCommand",
				BindingMode.OneWay,
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SearchPageViewModel))));
		// The "." path passes the whole result item as the command parameter.
		tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		tapGestureRecognizer.NumberOfTapsRequired = 1;
		rowGrid.GestureRecognizers.Add(tapGestureRecognizer);

		var contentStack = new VerticalStackLayout
		{
			Margin = new Thickness(16.0, 0.0),
			Spacing = 0.0,
			VerticalOptions = LayoutOptions.Center
		};

		var titleLabel = new ExtendedLabel
		{
			LineBreakMode = LineBreakMode.TailTruncation
		};
		titleLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new Binding("Text", BindingMode.OneWay));
		// A dynamic resource keeps the color in step if the ForegroundColor resource is replaced
		// later.
		titleLabel.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "ForegroundColor");
		contentStack.Children.Add(titleLabel);

		var detailsStack = new HorizontalStackLayout();

		var detailsLabel = new global::Microsoft.Maui.Controls.Label
		{
			FontSize = 10.0
		};
		// The converter maps a null Details to false, so the label is hidden and only the title
		// shows.
		detailsLabel.SetBinding(
			VisualElement.IsVisibleProperty,
			new Binding("Details", BindingMode.OneWay, (IValueConverter)FindStaticResource("IsNotNullToBooleanConverter")));
		detailsLabel.LineBreakMode = LineBreakMode.TailTruncation;
		detailsLabel.Opacity = 0.5;
		detailsLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new Binding("Details", BindingMode.OneWay));
		detailsLabel.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "ForegroundColor");
		detailsStack.Children.Add(detailsLabel);

		var distanceLabel = new global::Microsoft.Maui.Controls.Label
		{
			Margin = new Thickness(0.0, 0.0, 10.0, 0.0)
		};
		distanceLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, distanceLabel.GetType());
		distanceLabel.SetBinding(
			VisualElement.IsVisibleProperty,
			new Binding("Distance", BindingMode.OneWay, (IValueConverter)FindStaticResource("IsNotNullToBooleanConverter")));
		// Distance is converted first, then wrapped by the format, so a converted value X shows as
		// "(X)".
		distanceLabel.SetBinding(
			global::Microsoft.Maui.Controls.Label.TextProperty,
			new Binding("Distance", BindingMode.OneWay, (IValueConverter)FindStaticResource("DistanceConverter"), stringFormat: "({0})"));
		distanceLabel.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "ForegroundDisabledColor");
		detailsStack.Children.Add(distanceLabel);

		contentStack.Children.Add(detailsStack);

		var separator = new BoxView();
		separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SeparatorColor");
		contentStack.Children.Add(separator);

		rowGrid.Children.Add(contentStack);
		return rowGrid;
	}

	private object FindStaticResource(string key)
	{
		// Page resources take precedence over application resources with the same key; when
		// neither has the key, null is returned.
		if (Resources != null && Resources.TryGetValue(key, out object value))
		{
			return value;
		}

		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}

		return null;
	}
}
