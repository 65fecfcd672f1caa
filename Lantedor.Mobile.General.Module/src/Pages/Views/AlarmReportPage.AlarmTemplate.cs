/*
 * Builds in code the visual tree for one alarm row of the alarm report page. A root grid stacks a
 * semi-transparent accent overlay, shown when the item is selected, beneath a content grid of
 * three rows and four columns. Most elements bind one-time to the row's binding context, which the
 * bindings treat as an AlarmItem. Multi-select mode and the select command are reached through the
 * nearest ancestor binding context of type AlarmReportPageViewModel. GetStaticResource supplies
 * the converters, looking first in the page's resources and then in the application's.
 */
using Lantedor.Mobile.General.Pages.ViewModels;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.General.Pages.Views
{
    /// <summary>
    /// Alarm report page.
    /// </summary>
    public partial class AlarmReportPage
    {
        /// <summary>
        /// Each call creates new, unshared controls and returns the root grid typed as object.
        /// </summary>
        object LoadDataTemplate()
        {
            var selectionGrid = new ExtendedGrid
            {
                Opacity = 0.3
            };
            // This binding is OneWay so the overlay follows later changes to IsSelected, unlike
            // the OneTime bindings further down. The "Accent" color is a dynamic resource, so a
            // theme change recolors it without rebuilding the row.
            selectionGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(AlarmItem.IsSelected), BindingMode.OneWay));
            selectionGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            var checkBox = new GenCheckBox
            {
                Margin = new Thickness(5, 5, 5, 5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The check box spans all three rows in column 0, whose Auto width sizes to it.
            Grid.SetRowSpan(checkBox, 3);
            Grid.SetColumn(checkBox, 0);
            // IsChecked only reads IsMultiSelected; ticking the box writes nothing back to the
            // item through this binding.
            checkBox.SetBinding(GenCheckBox.IsCheckedProperty, new Binding(nameof(AlarmItem.IsMultiSelected), BindingMode.OneWay));
            // The check box is shown only when both the view model's IsMultiSelectMode and the
            // item's CanAcknowledge pass through MultiBooleanAndConverter. If that key is in
            // neither resource dictionary, the converter is left null.
            checkBox.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = GetStaticResource<IMultiValueConverter>("MultiBooleanAndConverter"),
                Bindings =
                {
                    new Binding("IsMultiSelectMode", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AlarmReportPageViewModel))),
                    new Binding("CanAcknowledge")
                }
            });

            // The strip is 5 wide with a right margin of 4, so it fills the fixed 9-unit column 1
            // exactly (5 + 4 = 9).
            var colorBox = new BoxView
            {
                Margin = new Thickness(0, 0, 4, 0),
                WidthRequest = 5
            };
            Grid.SetRow(colorBox, 0);
            Grid.SetRowSpan(colorBox, 3);
            Grid.SetColumn(colorBox, 1);
            colorBox.SetBinding(BoxView.ColorProperty, new Binding(nameof(AlarmItem.Color), BindingMode.OneTime));

            var alarmNameLabel = new ExtendedLabel
            {
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2,
                StyleId = "lblAlarmNameAlarmPage"
            };
            Grid.SetRow(alarmNameLabel, 0);
            Grid.SetColumn(alarmNameLabel, 2);
            alarmNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(AlarmItem.LongAlarmName), BindingMode.OneTime));
            alarmNameLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            // StringLengthGreaterThanConverter gets the parameter "50". When it reports a name
            // longer than 50 characters, the font drops from 16 to the Micro named size, and the
            // name still wraps to at most two lines.
            alarmNameLabel.Triggers.Add(new DataTrigger(typeof(ExtendedLabel))
            {
                Binding = new Binding(nameof(AlarmItem.LongAlarmName), BindingMode.OneTime, GetStaticResource<IValueConverter>("StringLengthGreaterThanConverter"), "50"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Setter)) }
                }
            });

            var sourceEventLabel = new ExtendedLabel
            {
                FontSize = 12,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2
            };
            Grid.SetRow(sourceEventLabel, 1);
            Grid.SetColumn(sourceEventLabel, 2);
            sourceEventLabel.SetBinding(Label.TextProperty, new Binding(nameof(AlarmItem.SourceEventString), BindingMode.OneTime));
            sourceEventLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
            // This is the same length rule as the alarm name label, here shrinking the secondary
            // text from 12 to Micro.
            sourceEventLabel.Triggers.Add(new DataTrigger(typeof(ExtendedLabel))
            {
                Binding = new Binding(nameof(AlarmItem.SourceEventString), BindingMode.OneTime, GetStaticResource<IValueConverter>("StringLengthGreaterThanConverter"), "50"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Setter)) }
                }
            });
            // This binding uses the default mode and follows IsSelected. While the row is
            // selected, the secondary color gives way to the primary ForegroundColor, matching the
            // alarm name label.
            sourceEventLabel.Triggers.Add(new DataTrigger(typeof(ExtendedLabel))
            {
                Binding = new Binding(nameof(AlarmItem.IsSelected)),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ForegroundColor") }
                }
            });

            var triggerTimeLabel = new ExtendedLabel
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(triggerTimeLabel, 2);
            Grid.SetColumn(triggerTimeLabel, 2);
            // SmartTimeConverter turns TriggerTime into the displayed text. Because the binding is
            // OneTime, the text is not recomputed later for the same item.
            triggerTimeLabel.SetBinding(Label.TextProperty, new Binding(nameof(AlarmItem.TriggerTime), BindingMode.OneTime, GetStaticResource<IValueConverter>("SmartTimeConverter")));
            triggerTimeLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
            // This is the same selection rule as the source label, so both secondary lines switch
            // color together.
            triggerTimeLabel.Triggers.Add(new DataTrigger(typeof(ExtendedLabel))
            {
                Binding = new Binding(nameof(AlarmItem.IsSelected)),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ForegroundColor") }
                }
            });

            var stateLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stateLabel, 2);
            Grid.SetColumn(stateLabel, 3);
            // Three separate converters read State to give the label's visibility, text and color.
            // All are OneTime, so a later State change on the same item object is not reflected.
            stateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(AlarmItem.State), BindingMode.OneTime, GetStaticResource<IValueConverter>("StateToVisibilityConverter")));
            stateLabel.SetBinding(Label.TextProperty, new Binding(nameof(AlarmItem.State), BindingMode.OneTime, GetStaticResource<IValueConverter>("AlarmStateToLabelConverter")));
            stateLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(AlarmItem.State), BindingMode.OneTime, GetStaticResource<IValueConverter>("AlarmStateToColorConverter")));

            // Padding of 8 on each side leaves 75 - 16 = 59 units of height, which the three Star
            // rows share equally. Column 2 takes whatever width remains between the fixed strip
            // and the Auto-sized check box and state columns.
            var contentGrid = new ExtendedGrid
            {
                Padding = 8,
                BackgroundColor = Colors.Transparent,
                HeightRequest = 75,
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star)
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(new GridLength(9)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                },
                Children =
                {
                    checkBox,
                    colorBox,
                    alarmNameLabel,
                    sourceEventLabel,
                    triggerTimeLabel,
                    stateLabel
                }
            };

            // The overlay is added first so it is drawn beneath the content. Because the content
            // grid's background is transparent, the accent shows through it when the row is
            // selected.
            var rootGrid = new ExtendedGrid
            {
                Children =
                {
                    selectionGrid,
                    contentGrid
                }
            };
            // A tap runs the view model's SelectCommand without the tap animation. The "." path
            // passes the row's own item as the command parameter.
            rootGrid.SetValue(TapGesture.AnimatedProperty, false);
            rootGrid.SetBinding(TapGesture.CommandProperty, new Binding("SelectCommand", BindingMode.OneTime, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AlarmReportPageViewModel))));
            rootGrid.SetBinding(TapGesture.CommandParameterProperty, new Binding(".", BindingMode.OneTime));

            return rootGrid;
        }

        /// <summary>
        /// The page's Resources are searched first, so a page entry wins over an application entry
        /// with the same key. The result is default(T) when neither has the key, and the cast
        /// throws when the stored value is not a T.
        /// </summary>
        T GetStaticResource<T>(string key)
        {
            // The comparison to true also covers a null Application.Current, where the lookup is
            // skipped and the condition is false.
            if (Resources.TryGetValue(key, out var value) || Application.Current?.Resources.TryGetValue(key, out value) == true)
            {
                return (T)value;
            }

            return default;
        }
    }
}
