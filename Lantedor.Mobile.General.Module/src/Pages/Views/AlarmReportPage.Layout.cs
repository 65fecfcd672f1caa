namespace Lantedor.Mobile.General.Pages.Views;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Converters;
using Lantedor.Mobile.General.Pages.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Behaviors;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

public partial class AlarmReportPage : ContentPage
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(ctl))]
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(_drawer))]
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(_alarmList))]
    private void InitializeComponent()
    {
        var drawer = new Drawer();
        var alarmList = new ExtendedGrid();

        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("ctl", this);
        if (StyleId == null) StyleId = "ctl";
        nameScope.RegisterName("_drawer", drawer);
        if (drawer.StyleId == null) drawer.StyleId = "_drawer";
        nameScope.RegisterName("_alarmList", alarmList);
        if (alarmList.StyleId == null) alarmList.StyleId = "_alarmList";
        ctl = this;
        _drawer = drawer;
        _alarmList = alarmList;

        var acknowledgeConverter = new ValueToStringFormatConverter
        {
            BodyResource = "Str_Acknowledge",
            StringFormat = " {0} ({1})"
        };
        var multiBooleanAndConverter = new MultiBooleanAndConverter();
        var notConverter = new NotConverter();
        var stringLengthGreaterThanConverter = new StringLengthGreaterThanConverter();
        var isStringNotEmptyToBooleanConverter = new IsStringNotEmptyToBooleanConverter();
        var alarmItemTemplate = new DataTemplate(LoadDataTemplate);

        Resources = new ResourceDictionary
        {
            { "SmartTimeConverter", new global::Lantedor.Mobile.Windows.Controls.Converters.SmartTimeToStringConverter() },
            { "StateToVisibilityConverter", new AlarmStateToVisibilityConverter() },
            { "AlarmStateToColorConverter", new AlarmStateToColorConverter() },
            { "AlarmStateToLabelConverter", new AlarmStateToLabelConverter() },
            { "AcknowledgeConverter", acknowledgeConverter },
            { "MultiBooleanAndConverter", multiBooleanAndConverter },
            { "NotConverter", notConverter },
            { "StringLengthGreaterThanConverter", stringLengthGreaterThanConverter },
            { "IsStringNotEmptyToBooleanConverter", isStringNotEmptyToBooleanConverter },
            { "AlarmItemTemplate", alarmItemTemplate }
        };

        SetBinding(Page.TitleProperty, ProvideResource(new ResourceExtension { Source = "Str_Alarms" }));
        SetValue(ViewModelHelper.AutowireViewModelProperty, (bool?)true);

        var cancelItem = new ExtendedToolbarItem();
        cancelItem.SetBinding(MenuItem.CommandProperty, new Binding("ToggleMultiSelectCommand", BindingMode.OneTime));
        cancelItem.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("IsMultiSelectMode", BindingMode.OneWay));
        cancelItem.Order = ToolbarItemOrder.Primary;
        cancelItem.Priority = 1;
        cancelItem.SetBinding(MenuItem.TextProperty, ProvideResource(new ResourceExtension { Source = "STR_CANCEL" }));
        ToolbarItems.Add(cancelItem);

        var filterItem = new ExtendedToolbarItem();
        filterItem.SetValue(Element.AutomationIdProperty, "Filter");
        filterItem.SetBinding(MenuItem.CommandProperty, new Binding("FilterCommand", BindingMode.OneTime));
        filterItem.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("IsMultiSelectMode", BindingMode.OneWay, notConverter));
        filterItem.Order = ToolbarItemOrder.Primary;
        filterItem.Priority = 1;
        var filterIcon = new FontImageSource();
        filterIcon.SetValue(FontImageSource.FontFamilyProperty, "RalreTec");
        filterIcon.Glyph = ProvideIcon(new IconExtension { ToXamlUnicode = true, Source = global::Lantedor.Client.Enums.Icons.MenuFilter });
        filterIcon.SetValue(FontImageSource.SizeProperty, 24d);
        filterIcon.SetDynamicResource(FontImageSource.ColorProperty, "Accent");
        filterItem.SetValue(MenuItem.IconImageSourceProperty, filterIcon);
        ToolbarItems.Add(filterItem);

        var multiSelectItem = new ExtendedToolbarItem();
        multiSelectItem.SetValue(Element.AutomationIdProperty, "Alarm");
        multiSelectItem.SetBinding(MenuItem.CommandProperty, new Binding("ToggleMultiSelectCommand", BindingMode.OneTime));
        multiSelectItem.SetBinding(MenuItem.IconImageSourceProperty, ProvideResource(new ResourceExtension { UseNativeFiles = true, Source = "multiselect.png" }));
        multiSelectItem.Order = ToolbarItemOrder.Primary;
        multiSelectItem.Priority = 2;
        multiSelectItem.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new MultiBinding
        {
            Converter = multiBooleanAndConverter,
            Bindings =
            {
                new Binding("IsMultiSelectMode", BindingMode.OneWay, notConverter),
                new Binding("CanAcknowledgeAlarms", BindingMode.OneWay)
            }
        });
        ToolbarItems.Add(multiSelectItem);

        var doneItem = new ExtendedToolbarItem();
        doneItem.SetBinding(MenuItem.CommandProperty, new Binding("DoneCommand", BindingMode.OneTime));
        doneItem.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("DirectNavigation", BindingMode.OneWay));
        doneItem.Order = ToolbarItemOrder.Primary;
        doneItem.Priority = 4;
        doneItem.SetBinding(MenuItem.TextProperty, ProvideResource(new ResourceExtension { Source = "STR_DONE" }));
        ToolbarItems.Add(doneItem);

        var drawerBinding = new ViewModelBinding { PropertyName = "Drawer" };
        drawerBinding.SetValue(BindingContextProperty, this);
        drawer.SetValue(ViewModelHelper.ViewModelBindingProperty, drawerBinding);

        alarmList.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto)));

        var headerGrid = new ExtendedGrid();
        Grid.SetRow(headerGrid, 0);
        headerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "SideMenuBackground");
        headerGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Header", converter: isStringNotEmptyToBooleanConverter));

        var headerLayout = new HorizontalStackLayout
        {
            Margin = new Thickness(10d, 10d, 10d, 10d),
            VerticalOptions = LayoutOptions.Start
        };

        var headerPrefixLabel = new ExtendedLabel { FontSize = 16d };
        headerPrefixLabel.SetBinding(Label.TextProperty, new Binding("HeaderPrefix"));
        headerPrefixLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        headerPrefixLabel.VerticalOptions = LayoutOptions.Center;
        headerLayout.Children.Add(headerPrefixLabel);

        var headerLabel = new ExtendedLabel
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 16d,
            LineBreakMode = LineBreakMode.WordWrap,
            MaxLines = 2
        };
        headerLabel.SetBinding(Label.TextProperty, new Binding("Header"));
        headerLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        headerLabel.VerticalOptions = LayoutOptions.Center;
        var longHeaderTrigger = new DataTrigger(typeof(ExtendedLabel))
        {
            Binding = new Binding("Header", converter: stringLengthGreaterThanConverter, converterParameter: "50"),
            Value = "True"
        };
        longHeaderTrigger.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = Device.GetNamedSize(NamedSize.Micro, typeof(Setter))
        });
        headerLabel.Triggers.Add(longHeaderTrigger);
        headerLayout.Children.Add(headerLabel);

        headerGrid.Children.Add(headerLayout);
        alarmList.Children.Add(headerGrid);

        var messageView = new ContentView { VerticalOptions = LayoutOptions.Center };
        Grid.SetRow(messageView, 1);
        var notRecipientLabel = new Label
        {
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            HorizontalOptions = LayoutOptions.Center
        };
        notRecipientLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(
            "IsRecipient",
            converter: notConverter,
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AlarmReportPageViewModel))));
        notRecipientLabel.SetBinding(Label.TextProperty, ProvideResource(new ResourceExtension { Source = "STR_MESSAGE_ALARMS_USER_NOT_RECIPIENT" }));
        notRecipientLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
        messageView.Content = notRecipientLabel;
        alarmList.Children.Add(messageView);

        var refreshView = new RefreshView();
        Grid.SetRow(refreshView, 1);
        refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
        refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand", BindingMode.OneTime));
        var collectionView = new CollectionView { ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem };
        collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Results", BindingMode.OneTime));
        collectionView.SelectionMode = SelectionMode.None;
        collectionView.ItemTemplate = alarmItemTemplate;
        refreshView.Content = collectionView;
        alarmList.Children.Add(refreshView);

        var busyOverlay = new Border();
        Grid.SetRow(busyOverlay, 1);
        busyOverlay.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColorLight");
        busyOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAcknowledgingAlarms", BindingMode.OneWay));
        busyOverlay.Opacity = 0.6;
        var busyIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsAcknowledgingAlarms", BindingMode.OneWay));
        busyIndicator.VerticalOptions = LayoutOptions.Center;
        busyIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "ForegroundColor");
        busyOverlay.Content = busyIndicator;
        alarmList.Children.Add(busyOverlay);

        var footer = new FooterResultsView();
        Grid.SetRow(footer, 2);
        footer.SetBinding(FooterResultsView.ResultsCountProperty, new Binding("Results.Count"));
        footer.SetBinding(FooterResultsView.FilterCommandProperty, new Binding("FilterCommand", BindingMode.OneTime));
        footer.SetBinding(FooterResultsView.TooManyResultsProperty, new Binding("TooManyResults"));
        footer.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
        {
            Converter = multiBooleanAndConverter,
            Bindings =
            {
                new Binding("IsRefreshing", converter: notConverter),
                new Binding("IsRecipient"),
                new Binding("IsMultiSelectMode", converter: notConverter)
            }
        });
        alarmList.Children.Add(footer);

        var actionView = new MultiselectionActionView();
        Grid.SetRow(actionView, 2);
        actionView.SetValue(MultiselectionActionView.HasOneOptionalActionProperty, true);
        actionView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiSelectMode"));
        actionView.MainActionIcon = ProvideIcon(new IconExtension { Source = global::Lantedor.Client.Enums.Icons.Check });
        actionView.SetBinding(MultiselectionActionView.MainActionTextProperty, new Binding("SelectedItems.Count", converter: acknowledgeConverter));
        actionView.SetBinding(MultiselectionActionView.MainCommandProperty, new Binding("AcknowledgeSelectionCommand", BindingMode.OneTime));
        actionView.SetBinding(MultiselectionActionView.OptionalActionsCommandProperty, new Binding("AckAllCommand", BindingMode.OneTime));
        actionView.SetValue(MultiselectionActionView.ShowMainActionProperty, true);
        actionView.SetBinding(MultiselectionActionView.UniqueOptionalActionNameProperty, ProvideResource(new ResourceExtension { Source = "STE_LABEL_REQUEST_ACK_ALL_BUTTON" }));
        actionView.SetBinding(VisualElement.IsEnabledProperty, new MultiBinding
        {
            Converter = multiBooleanAndConverter,
            Bindings =
            {
                new Binding("IsAcknowledgingAlarms", converter: notConverter),
                new Binding("IsRefreshing", converter: notConverter)
            }
        });

        var slideBehavior = new SlideInOutBehavior();
        slideBehavior.SetValue(BindingBehavior<VisualElement>.PropertyNameProperty, "IsMultiSelectMode");
        slideBehavior.SlideDirection = SlideDirection.Down;
        slideBehavior.ConditionValue = true;
        actionView.Behaviors.Add(slideBehavior);

        var disabledTrigger = new DataTrigger(typeof(MultiselectionActionView))
        {
            Binding = new Binding("IsEnabled", source: RelativeBindingSource.Self),
            Value = "False"
        };
        disabledTrigger.Setters.Add(new Setter
        {
            Property = VisualElement.OpacityProperty,
            Value = Application.Current.Resources["DisabledOpacity"]
        });
        actionView.Triggers.Add(disabledTrigger);
        alarmList.Children.Add(actionView);

        drawer.SetValue(Drawer.MainContentProperty, alarmList);
        Content = drawer;

        static BindingBase ProvideResource(ResourceExtension extension)
            => ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);

        static string ProvideIcon(IconExtension extension)
            => (string)((IMarkupExtension)extension).ProvideValue(null);
    }
}
