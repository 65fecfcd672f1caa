/*
 * Builds the widget's layout in code: registers converters as resources, binds header state text,
 * quick-action buttons and an input-device list to the binding context, and assigns them to Widget
 * properties.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.IntrusionDetection.Converters;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Grid = Microsoft.Maui.Controls.Grid;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets {
    public partial class IntrusionAreaWidget : Widget {
        /// <summary>
        /// Assigned to the instance itself in InitializeComponent, which also registers it under
        /// the name "this".
        /// </summary>
        private IntrusionAreaWidget @this;

        private void InitializeComponent() {
            INameScope scope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, scope);
            scope.RegisterName("this", this);
            if (StyleId == null) StyleId = "this";
            @this = this;

            var notConverter = new NotConverter();
            var countToBooleanConverter = new CountToBooleanConverter { HigherThan = 0 };
            var areaArmedStateToColorConverter = new AreaArmedStateToColorConverter();
            var inputStateToColorConverter = new InputStateToColorConverter();
            var alarmStateToColorConverter = new AlarmStateToColorConverter();
            var enumToStringConverter = new EnumToStringConverter();
            var entityToIconConverter = new EntityToIconConverter();
            var enumToIconConverter = new EnumToIconConverter();
            var boolToBackgroundColorConverter = new BoolToBackgroundColorConverter();
            var intMultiplierConverter = new IntMultiplierConverter { MinimumValue = 0d, MaximumValue = 220d };

            Resources = new ResourceDictionary {
                { "Not", notConverter },
                { "CountToBoolean", countToBooleanConverter },
                { "AreaArmedStateToColor", areaArmedStateToColorConverter },
                { "InputStateToColor", inputStateToColorConverter },
                { "AlarmStateToColor", alarmStateToColorConverter },
                { "EnumToString", enumToStringConverter },
                { "EntityToIcon", entityToIconConverter },
                { "EnumToIcon", enumToIconConverter },
                { "BoolToBackgroundColor", boolToBackgroundColorConverter },
                { "IntMultiplier", intMultiplierConverter }
            };

            SetValue(Widget.IsSecondaryActionsIconVisibleProperty, false);
            SetValue(Widget.DetailsContentMarginProperty, new Thickness(12d, 0d));
            SetBinding(Widget.IsQuickTaskContainerVisibleProperty, new Binding("CanExecutePrimaryAction"));
            SetBinding(Widget.IsDetailsContainerVisibleProperty, new Binding("InputDevices.Count", converter: countToBooleanConverter));
            SetValue(Widget.HeaderIconProperty, Icons.Inputs);

            // Header: arming state, separator, alarm state
            var armingStateSpan = new Span();
            armingStateSpan.SetBinding(Span.TextProperty, new Binding("ArmingStateId", converter: enumToStringConverter));
            armingStateSpan.SetBinding(Span.TextColorProperty, new Binding("ArmingStateId", converter: areaArmedStateToColorConverter));

            var separatorSpan = new Span();
            separatorSpan.SetBinding(Span.TextProperty, new Binding("HeaderContentSeparator"));
            separatorSpan.SetDynamicResource(Span.TextColorProperty, "ForegroundColor");

            var alarmStateSpan = new Span();
            alarmStateSpan.SetBinding(Span.TextProperty, new Binding("AlarmStateId", converter: enumToStringConverter));
            alarmStateSpan.SetBinding(Span.TextColorProperty, new Binding("AlarmStateId", converter: alarmStateToColorConverter));

            var stateLabel = new Label {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12d,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString { Spans = { armingStateSpan, separatorSpan, alarmStateSpan } }
            };

            var headerContent = new HorizontalStackLayout { Spacing = 4d };
            headerContent.Children.Add(stateLabel);
            SetValue(Widget.AdditionalHeaderContentProperty, headerContent);

            // Quick tasks: primary action, silence alarm, more actions
            var primaryActionButton = new IconLabelButton();
            Grid.SetColumn(primaryActionButton, 0);
            primaryActionButton.HeightRequest = 40d;
            primaryActionButton.Margin = new Thickness(0d, 0d, 0d, 6d);
            primaryActionButton.SetDynamicResource(IconLabelButton.BgColorProperty, "Accent");
            primaryActionButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            primaryActionButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: notConverter));
            primaryActionButton.SetBinding(IconLabelButton.IconProperty, new Binding("PrimaryAction.Icon", converter: enumToIconConverter));
            primaryActionButton.SetBinding(IconLabelButton.CommandProperty, new Binding("PrimaryAction"));
            primaryActionButton.SetBinding(IconLabelButton.TextProperty, new Binding("PrimaryAction"));

            var silenceButton = new IconLabelButton();
            silenceButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAreaSilenceable"));
            silenceButton.HeightRequest = 40d;
            silenceButton.WidthRequest = 60d;
            silenceButton.Margin = new Thickness(0d, 0d, 0d, 6d);
            silenceButton.SetDynamicResource(IconLabelButton.BorderColorProperty, "Accent");
            silenceButton.SetBinding(IconLabelButton.BgColorProperty, new Binding("IsAreaAlarmSilenced", converter: boolToBackgroundColorConverter));
            silenceButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            silenceButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: notConverter));
            silenceButton.Icon = (string)((IMarkupExtension)new IconExtension { Source = Icons.silence }).ProvideValue(null);
            silenceButton.SetBinding(IconLabelButton.CommandProperty, new Binding("SilenceAlarmCommand"));

            var moreButton = new IconLabelButton();
            moreButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("AreActionsAvailable"));
            moreButton.HeightRequest = 40d;
            moreButton.WidthRequest = 60d;
            moreButton.Margin = new Thickness(0d, 0d, 0d, 6d);
            moreButton.SetDynamicResource(IconLabelButton.BorderColorProperty, "Accent");
            moreButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            moreButton.Icon = (string)((IMarkupExtension)new IconExtension { Source = Icons.alarm_off }).ProvideValue(null);
            moreButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: notConverter));
            moreButton.SetBinding(IconLabelButton.CommandProperty, new Binding("MoreCommand"));

            var actionsLayout = new HorizontalStackLayout { HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(actionsLayout, 1);
            actionsLayout.Children.Add(silenceButton);
            actionsLayout.Children.Add(moreButton);

            var quickTaskGrid = new Grid();
            quickTaskGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            quickTaskGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            quickTaskGrid.Children.Add(primaryActionButton);
            quickTaskGrid.Children.Add(actionsLayout);
            SetValue(Widget.QuickTaskContentProperty, quickTaskGrid);

            // Details: input devices in abnormal states
            var detailsLayout = new VerticalStackLayout { Spacing = 0d };
            CompressedLayout.SetIsHeadless(detailsLayout, true);

            var inputsSpan = new Span();
            inputsSpan.SetBinding(Span.TextProperty, ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "STE_LABEL_INPUTS" }).ProvideValue(null));
            inputsSpan.SetDynamicResource(Span.TextColorProperty, "ForegroundColorMCLabels");
            inputsSpan.FontAttributes = FontAttributes.Bold;

            var openingSpan = new Span { Text = " (" };
            openingSpan.SetDynamicResource(Span.TextColorProperty, "ForegroundColor");

            var abnormalStatesSpan = new Span();
            abnormalStatesSpan.SetBinding(Span.TextProperty, ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "STE_LABEL_ABNORMAL_STATES_ONLY" }).ProvideValue(null));
            abnormalStatesSpan.SetDynamicResource(Span.TextColorProperty, "ForegroundColor");

            var closingSpan = new Span { Text = ")" };
            closingSpan.SetDynamicResource(Span.TextColorProperty, "ForegroundColor");

            var inputsLabel = new ExtendedLabel();
            inputsLabel.HeightRequest = 30d;
            inputsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("InputDevices.Count", converter: countToBooleanConverter));
            inputsLabel.FontSize = 15d;
            inputsLabel.FormattedText = new FormattedString { Spans = { inputsSpan, openingSpan, abnormalStatesSpan, closingSpan } };
            detailsLayout.Children.Add(inputsLabel);

            var inputsView = new CollectionView { SelectionMode = SelectionMode.None };
            inputsView.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColorLight");
            inputsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("InputDevices"));
            inputsView.SetBinding(VisualElement.IsVisibleProperty, new Binding("InputDevices.Count", converter: countToBooleanConverter));
            inputsView.SetBinding(VisualElement.HeightRequestProperty, new Binding("InputDevices.Count", converter: intMultiplierConverter, converterParameter: "55"));
            inputsView.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
            inputsView.VerticalOptions = LayoutOptions.Start;

            inputsView.ItemTemplate = LoadDataTemplate();

            detailsLayout.Children.Add(inputsView);
            SetValue(Widget.DetailsContentProperty, detailsLayout);
        }
    }
}
