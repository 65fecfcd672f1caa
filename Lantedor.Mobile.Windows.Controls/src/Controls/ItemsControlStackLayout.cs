/*
 * Supplies ItemsControlViewBase with a compatibility StackLayout whose direction and spacing come
 * from this control's properties. The base class calls CreateLayout when it first fills its items
 * and when RecreateLayout is set. It also calls it when StackOrientation changes:
 * OnPropertyLayoutChanged then moves the existing views into the new stack.
 */
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public class ItemsControlStackLayout : ItemsControlViewBase
{
	public static readonly BindableProperty StackOrientationProperty = BindableProperty.Create(nameof(StackOrientation),
		typeof(StackOrientation), typeof(ItemsControlStackLayout), StackOrientation.Vertical, BindingMode.TwoWay,
		propertyChanged: OnPropertyLayoutChanged);

	/// <summary>
	/// No change callback is registered, so a new spacing shows up only the next time a layout is
	/// created.
	/// </summary>
	public static BindableProperty StackSpacingProperty = BindableProperty.Create(nameof(StackSpacingProperty),
		typeof(int), typeof(ItemsControlStackLayout), 0, BindingMode.TwoWay);

	/// <summary>
	/// These options reach the base class only in the horizontal branch of CreateLayout, and only
	/// views constructed after that receive them.
	/// </summary>
	public static BindableProperty ItemsHorizontalOptionsProperty = BindableProperty.Create(nameof(ItemsHorizontalOptions),
		typeof(LayoutOptions), typeof(ItemsControlStackLayout), LayoutOptions.FillAndExpand, BindingMode.TwoWay);

	public static BindableProperty ItemsVerticalOptionsProperty = BindableProperty.Create(nameof(ItemsVerticalOptions),
		typeof(LayoutOptions), typeof(ItemsControlStackLayout), LayoutOptions.Fill, BindingMode.TwoWay);
	public StackOrientation StackOrientation
	{
		get => (StackOrientation)GetValue(StackOrientationProperty);
		set => SetValue(StackOrientationProperty, value);
	}

	public int StackSpacing
	{
		get => (int)GetValue(StackSpacingProperty);
		set => SetValue(StackSpacingProperty, value);
	}

	public LayoutOptions ItemsHorizontalOptions
	{
		get => (LayoutOptions)GetValue(ItemsHorizontalOptionsProperty);
		set => SetValue(ItemsHorizontalOptionsProperty, value);
	}

	public LayoutOptions ItemsVerticalOptions
	{
		get => (LayoutOptions)GetValue(ItemsVerticalOptionsProperty);
		set => SetValue(ItemsVerticalOptionsProperty, value);
	}

	protected override Microsoft.Maui.Controls.Compatibility.Layout<View> CreateLayout()
	{
		Microsoft.Maui.Controls.Compatibility.StackLayout stackLayout = new Microsoft.Maui.Controls.Compatibility.StackLayout
		{
			Spacing = StackSpacing,
			Orientation = StackOrientation,
			BackgroundColor = Colors.Transparent
		};

		if (StackOrientation == StackOrientation.Horizontal)
		{
			stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			// ConstructView reads the base class options, so copying the values here makes items
			// built after this layout use the bindable values.
			base.ItemsHorizontalOptions = ItemsHorizontalOptions;
			base.ItemsVerticalOptions = ItemsVerticalOptions;
		}
		else
		{
			if (StackOrientation == StackOrientation.Vertical)
			{
				stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
				// The vertical branch writes the public bindable properties themselves, replacing
				// any values bound or set on them.
				ItemsHorizontalOptions = LayoutOptions.Fill;
				ItemsVerticalOptions = LayoutOptions.FillAndExpand;
			}
		}

		return stackLayout;
	}
}
