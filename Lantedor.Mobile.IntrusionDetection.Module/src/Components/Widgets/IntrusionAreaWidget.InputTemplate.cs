/*
 * Builds the item template for the widget's list: each bound item gets a separator-styled view
 * around a 52-high, three-column grid. The grid stacks a full-width actionable cell, an alarm
 * badge and a bypass check mark. The cell's icon, name, state text and state color bind to the
 * item, while its options and tap commands bind to the enclosing IntrusionAreaWidgetViewModel. A
 * hidden label builds a "state (bypassed)" text that a data trigger swaps into the cell when the
 * item is bypassed. Converters and templates come from GetStaticResource, which searches the
 * widget's element tree before the application resources.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    public partial class IntrusionAreaWidget : Widget
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each realized item, so every item gets its own controls,
            // and the trigger below can only reach the bypassedLabel of the same item.
            return new DataTemplate(() =>
            {
                var container = new ContentView
                {
                    ControlTemplate = (ControlTemplate)GetStaticResource("SeparatorControlTemplate")
                };

                var grid = new Grid
                {
                    HeightRequest = 52,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(30) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(55) },
                    }
                };

                // Widget cell label Input state
                var bypassedLabel = new Label
                {
                    StyleId = "bypassedLabel_invisible",
                    IsVisible = false
                };

                var inputStateSpan = new Span();
                // Uses the same converter as the cell's secondary info, so the bypassed text
                // starts with the same state wording the cell shows otherwise.
                inputStateSpan.SetBinding(Span.TextProperty, new Binding("InputStateId", converter: (IValueConverter)GetStaticResource("EnumToString")));

                var bypassedSpan = new Span();
                // The cast to IMarkupExtension<BindingBase> makes the extension return a binding,
                // so the bypassed wording is bound rather than copied as fixed text.
                bypassedSpan.SetBinding(Span.TextProperty, ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "STE_LABEL_BYPASSED" }).ProvideValue(null));

                bypassedLabel.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        inputStateSpan,
                        new Span { Text = " (" },
                        bypassedSpan,
                        new Span { Text = ")" },
                    }
                };
                // The label is invisible but still added to the grid, so it inherits the item's
                // BindingContext and its state span resolves against the item.
                grid.Children.Add(bypassedLabel);

                // Widget cell
                var cell = new ActionableViewCell
                {
                    IsOptionsIconVisible = true,
                    BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent
                };
                Grid.SetRow(cell, 0);
                Grid.SetColumn(cell, 0);
                // Spanning all three columns puts the cell under the badge and check mark. Those
                // are added later, so they draw over the cell.
                Grid.SetColumnSpan(cell, 3);
                cell.SetBinding(ActionableViewCell.IconProperty, new Binding(".", converter: (IValueConverter)GetStaticResource("EntityToIcon")));
                cell.SetBinding(ActionableViewCell.PrimaryInfoProperty, new Binding("Name"));
                cell.SetBinding(ActionableViewCell.ShowTertiaryInfoProperty, new Binding("IsBypassed"));
                cell.SetBinding(ActionableViewCell.SecondaryInfoProperty, new Binding("InputStateId", converter: (IValueConverter)GetStaticResource("EnumToString")));
                cell.SetBinding(ActionableViewCell.SecondaryInfoTextColorProperty, new Binding("InputState", converter: (IValueConverter)GetStaticResource("InputStateToColor")));
                // The item is the cell's own BindingContext, so the command is found by walking up
                // to the nearest ancestor whose BindingContext is an IntrusionAreaWidgetViewModel.
                cell.SetBinding(ActionableViewCell.OptionsCommandProperty, new Binding(
                    nameof(IntrusionAreaWidgetViewModel.ShowActionsCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(IntrusionAreaWidgetViewModel))));
                // "." passes the whole item, not one of its properties, as the command parameter.
                cell.SetBinding(ActionableViewCell.OptionsCommandParameterProperty, new Binding("."));
                // Tapping the row itself opens the drawer of the input it shows.
                var navigateGesture = new TapGestureRecognizer();
                navigateGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
                    nameof(IntrusionAreaWidgetViewModel.NavigateToIntrusionInputCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(IntrusionAreaWidgetViewModel))));
                navigateGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                cell.GestureRecognizers.Add(navigateGesture);
                // While IsBypassed matches, the setter replaces the plain state binding with the
                // hidden label's FormattedText, so the secondary line reads "<state> (<bypassed
                // text>)". When IsBypassed stops matching, the trigger restores the original
                // binding.
                cell.Triggers.Add(new DataTrigger(typeof(ActionableViewCell))
                {
                    Binding = new Binding("IsBypassed"),
                    Value = "True",
                    Setters =
                    {
                        new Setter
                        {
                            Property = ActionableViewCell.SecondaryInfoProperty,
                            Value = new Binding(nameof(Label.FormattedText), source: bypassedLabel)
                        }
                    }
                });
                grid.Children.Add(cell);

                // Intrusion Alarm badge icon
                var alarmSource = new FontImageSource
                {
                    FontFamily = "GenFont",
                    Glyph = (string)((IMarkupExtension)new Lantedor.Mobile.UI.IconExtension { Source = Icons.Ic_FilledAttentionalert }).ProvideValue(null),
                    Size = 20
                };
                // A dynamic resource rather than a fixed color, so the badge follows changes to
                // the "Active" resource, such as a theme switch.
                alarmSource.SetDynamicResource(FontImageSource.ColorProperty, "Active");

                var alarmIcon = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Source = alarmSource
                };
                Grid.SetRow(alarmIcon, 0);
                Grid.SetColumn(alarmIcon, 2);
                // TargetNullValue turns a null IsAlarmActive into false, so the badge stays hidden
                // instead of falling back to the default visibility.
                alarmIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAlarmActive") { TargetNullValue = false });
                grid.Children.Add(alarmIcon);

                // Success icon Container
                var successContainer = new VerticalStackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(0, 0, 0, 10)
                };
                Grid.SetRow(successContainer, 0);
                Grid.SetColumn(successContainer, 0);
                // The check mark shares column 0 with the start of the cell and shows only for
                // bypassed items. A null IsBypassed is treated as false, as with the badge.
                successContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBypassed") { TargetNullValue = false });

                // Success icon background
                var successIcon = new Image
                {
                    WidthRequest = 17,
                    HeightRequest = 17,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Clip = new EllipseGeometry
                    {
                        Center = new Point(10, 10),
                        RadiusX = 10,
                        RadiusY = 10,
                    }
                };
                // Background and glyph color are both dynamic resources, so the check mark
                // restyles together with the rest of the theme.
                successIcon.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");

                // Success icon background Content
                var successSource = new FontImageSource
                {
                    FontFamily = "GenFont",
                    Glyph = (string)((IMarkupExtension)new Lantedor.Mobile.UI.IconExtension { Source = Icons.Ic_Validate }).ProvideValue(null)
                };
                successSource.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");
                successIcon.Source = successSource;

                successContainer.Children.Add(successIcon);
                grid.Children.Add(successContainer);

                container.Content = grid;
                return container;
            });
        }

        private object GetStaticResource(string key)
        {
            // The walk starts at the widget itself and checks only VisualElement resources, so the
            // nearest ancestor that defines the key wins over outer ones.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            // The application dictionary is the fallback when no element up the tree defines the
            // key.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            // Null is returned for an unknown key. Casting null succeeds, so a missing converter
            // leaves its binding unconverted and a missing ControlTemplate leaves the container
            // without one.
            return null;
        }
    }
}
