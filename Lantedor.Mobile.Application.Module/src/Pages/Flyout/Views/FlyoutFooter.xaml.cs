/*
 * Builds the flyout footer's whole view tree in code and binds it by name to
 * FlyoutFooterViewModel. InitializeComponent first fills the footer's resource dictionary with
 * styles and converters, then assigns the tile template. Tiles are built only after that, so the
 * template's resource lookup through the footer finds those entries. The static helpers turn an
 * icon enum into a glyph string and a resource key into a text binding.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Converters;
using Lantedor.Mobile.Application.Pages.Flyout.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
namespace Lantedor.Mobile.Application.Pages.Flyout.Views
{
	public sealed partial class FlyoutFooter : global::Microsoft.Maui.Controls.ContentView
	{
		/// <summary>
		/// Builds the footer in code: a "what's new" banner (row 0, shown only while
		/// WhatsNewBadgeAvailable), the external module actions (row 2), and settings (row 4). Rows
		/// 1 and 3 are star-sized and each holds a separator.
		/// </summary>
		[MemberNotNull("ctl")]
		private void InitializeComponent()
		{
			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("ctl", this);
			if (StyleId is null) StyleId = "ctl";
			ctl = this;

			var horizontalSeparatorStyle = new Style(typeof(BoxView));
			horizontalSeparatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("SeparatorColor") });
			horizontalSeparatorStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });

			var verticalSeparatorStyle = new Style(typeof(BoxView));
			verticalSeparatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("SeparatorColor") });
			verticalSeparatorStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 1d });

			var imageStyle = new Style(typeof(Image));
			imageStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			imageStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
			imageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 24d });
			imageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 24d });

			var settingsImageStyle = new Style(typeof(Image)) { BasedOn = imageStyle };
			settingsImageStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(24, 12, 12, 12) });
			settingsImageStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });

			var externalModuleActionImageStyle = new Style(typeof(Image)) { BasedOn = imageStyle };
			externalModuleActionImageStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 8, 0, 0) });
			externalModuleActionImageStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = CreateDisabledStateGroups() });

			var settingsLabelStyle = new Style(typeof(ExtendedLabel));
			settingsLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Setter)) });
			settingsLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ForegroundColor") });
			settingsLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });

			var externalModuleActionLabelStyle = new Style(typeof(ExtendedLabel));
			externalModuleActionLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 8) });
			externalModuleActionLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Setter)) });
			externalModuleActionLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			externalModuleActionLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
			externalModuleActionLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ForegroundColorSecondary") });
			externalModuleActionLabelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = CreateDisabledStateGroups() });

			var resources = new ResourceDictionary
			{
				{ "IconConverter", new EnumToIconConverter() },
				{ "SideMenuExternalModuleActionOrderConverter", new SideMenuExternalModuleActionOrderConverter() },
				{ "HorizontalSeparatorStyle", horizontalSeparatorStyle },
				{ "VerticalSeparatorStyle", verticalSeparatorStyle },
				{ "ImageStyle", imageStyle },
				{ "SettingsImageStyle", settingsImageStyle },
				{ "ExternalModuleActionImageStyle", externalModuleActionImageStyle },
				{ "SettingsLabelStyle", settingsLabelStyle },
				{ "ExternalModuleActionLabelStyle", externalModuleActionLabelStyle },
			};
			Resources = resources;

			SetDynamicResource(VisualElement.BackgroundColorProperty, "SideMenuBackGround");
			SetValue(ViewModelHelper.AutowireViewModelProperty, true);

			var mainGrid = new ExtendedGrid();
			mainGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(60)),
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(60)),
			});
			mainGrid.SetValue(Grid.RowSpacingProperty, 0d);
			mainGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "SideMenuBackground");
			mainGrid.SetValue(SafeAreaPaddingEffect.ApplyBottomPaddingProperty, false);

			var newFeaturesGrid = new ExtendedGrid();
			newFeaturesGrid.SetValue(Grid.RowProperty, 0);
			newFeaturesGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection
			{
				new ColumnDefinition(new GridLength(24)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto),
			});
			newFeaturesGrid.SetValue(Grid.ColumnSpacingProperty, 0d);
			newFeaturesGrid.SetValue(VisualElement.HeightRequestProperty, 45d);
			newFeaturesGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0));
			newFeaturesGrid.SetValue(View.MarginProperty, new Thickness(10, 0, 10, 10));
			newFeaturesGrid.SetValue(Grid.RowSpacingProperty, 0d);
			newFeaturesGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "NotificationBackground");
			newFeaturesGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(FlyoutFooterViewModel.WhatsNewBadgeAvailable));
			newFeaturesGrid.SetValue(RoundCornersEffect.CornerRadiusProperty, 10);
			newFeaturesGrid.SetBinding(TapGesture.CommandProperty, nameof(FlyoutFooterViewModel.ShowNewFeaturesCommand));
			newFeaturesGrid.SetValue(TapGesture.AnimatedProperty, false);

			var badgeBrush = new SolidColorBrush();
			badgeBrush.SetDynamicResource(SolidColorBrush.ColorProperty, "NotificationBadgeView");
			var badge = new Ellipse
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Colors.Transparent,
				StrokeThickness = 0,
				HeightRequest = 13,
				WidthRequest = 13,
				Margin = new Thickness(10, 0, 0, 0),
				Fill = badgeBrush,
			};
			Grid.SetColumn(badge, 0);
			newFeaturesGrid.Children.Add(badge);

			var newFeaturesLabel = new ExtendedLabel();
			Grid.SetColumn(newFeaturesLabel, 1);
			newFeaturesLabel.SetBinding(Label.TextProperty, GetResourceText("STE_NEW_FEATURES"));
			newFeaturesLabel.SetDynamicResource(Label.TextColorProperty, "NotificationTextColor");
			newFeaturesLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
			newFeaturesLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
			newFeaturesLabel.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 0));
			newFeaturesGrid.Children.Add(newFeaturesLabel);

			var newFeaturesIcon = new FontImageSource { FontFamily = "GenFont", Glyph = GetGlyph(Icons.ChevronRight) };
			newFeaturesIcon.SetDynamicResource(FontImageSource.ColorProperty, "NotificationTextColor");
			var newFeaturesImage = new Image
			{
				Margin = new Thickness(20, 0, 0, 0),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = newFeaturesIcon,
			};
			Grid.SetColumn(newFeaturesImage, 2);
			newFeaturesGrid.Children.Add(newFeaturesImage);

			mainGrid.Children.Add(newFeaturesGrid);

			var topSeparator = new BoxView { Style = horizontalSeparatorStyle };
			Grid.SetRow(topSeparator, 1);
			mainGrid.Children.Add(topSeparator);

			var externalModuleActionsLayout = new ExtendedFlexLayout();
			externalModuleActionsLayout.SetValue(Grid.RowProperty, 2);
			externalModuleActionsLayout.SetValue(FlexLayout.DirectionProperty, global::Microsoft.Maui.Layouts.FlexDirection.Row);
			externalModuleActionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(FlyoutFooterViewModel.ExternalModuleActions));
			externalModuleActionsLayout.SetValue(BindableLayout.ItemTemplateProperty, new DataTemplate(LoadDataTemplate));
			mainGrid.Children.Add(externalModuleActionsLayout);

			var bottomSeparator = new BoxView { Style = horizontalSeparatorStyle };
			Grid.SetRow(bottomSeparator, 3);
			mainGrid.Children.Add(bottomSeparator);

			var settingsLayout = new ExtendedStackLayout();
			settingsLayout.SetValue(Grid.RowProperty, 4);
			settingsLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
			settingsLayout.SetBinding(TapGesture.CommandProperty, nameof(FlyoutFooterViewModel.ShowSettingsCommandAsync));

			var settingsIcon = new FontImageSource { FontFamily = "GenFont", Glyph = GetGlyph(Icons.CogWheelSettings) };
			settingsIcon.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");
			var settingsImage = new Image { Style = settingsImageStyle, Source = settingsIcon };
			settingsLayout.Children.Add(settingsImage);

			var settingsLabel = new ExtendedLabel { Style = settingsLabelStyle };
			settingsLabel.SetBinding(Label.TextProperty, GetResourceText("Str_Settings"));
			settingsLayout.Children.Add(settingsLabel);

			mainGrid.Children.Add(settingsLayout);

			Content = mainGrid;
		}

		/// <summary>
		/// Each call returns a new group list, so the image and label styles never share one
		/// instance.
		/// </summary>
		private static VisualStateGroupList CreateDisabledStateGroups()
		{
			// The Disabled state drops opacity to a quarter, and the empty Normal state returns
			// the element to its styled opacity when it is enabled again.
			var disabledState = new VisualState { Name = "Disabled" };
			disabledState.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25d });
			var group = new VisualStateGroup();
			group.States.Add(disabledState);
			group.States.Add(new VisualState { Name = "Normal" });
			return new VisualStateGroupList { group };
		}

		/// <summary>
		/// ProvideValue gets a null service provider.
		/// </summary>
		private static string GetGlyph(Icons icon)
		{
			return (string)((IMarkupExtension)new IconExtension { Source = icon }).ProvideValue(null!);
		}

		/// <summary>
		/// Returns a binding rather than a string, so callers apply it with SetBinding.
		/// </summary>
		private static BindingBase GetResourceText(string key)
		{
			return ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = key }).ProvideValue(null!);
		}
	}
}
