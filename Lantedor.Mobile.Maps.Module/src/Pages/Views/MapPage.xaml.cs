using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Maps.Controls;
using Lantedor.Mobile.Maps.Pages.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
namespace Lantedor.Mobile.Maps.Pages.Views;
public partial class MapPage : ContentPage
{
    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    [MemberNotNull("_ctl")]
    [MemberNotNull("HeaderMapGrid")]
    [MemberNotNull("_drawer")]
    [MemberNotNull("_mapControlButtons")]
    private void InitializeComponent()
    {
        NotConverter notConverter = new NotConverter();
        IsNullToBooleanConverter isNullToBooleanConverter = new IsNullToBooleanConverter();
        MultiBooleanAndConverter multiBooleanAndConverter = new MultiBooleanAndConverter();
        MultiBooleanOrConverter multiBooleanOrConverter = new MultiBooleanOrConverter();
        MarginOrPaddingConverter marginOrPaddingConverter = new MarginOrPaddingConverter();
        ResourceDictionary resources = new ResourceDictionary();
        ExtendedGrid extendedGrid = new ExtendedGrid();
        ExtendedGrid mainGrid = new ExtendedGrid();
        MapControlButtons mapControlButtons = new MapControlButtons();
        Drawer drawer = new Drawer();
        var view = this;
        var nameScope = NameScope.GetNameScope(view) ?? new NameScope();
        NameScope.SetNameScope(view, nameScope);
        nameScope.RegisterName("_ctl", view);
        if (view.StyleId == null) view.StyleId = "_ctl";
        nameScope.RegisterName("HeaderMapGrid", extendedGrid);
        if (extendedGrid.StyleId == null) extendedGrid.StyleId = "HeaderMapGrid";
        nameScope.RegisterName("_drawer", drawer);
        if (drawer.StyleId == null) drawer.StyleId = "_drawer";
        nameScope.RegisterName("_mapControlButtons", mapControlButtons);
        if (mapControlButtons.StyleId == null) mapControlButtons.StyleId = "_mapControlButtons";
        _ctl = view;
        HeaderMapGrid = extendedGrid;
        _drawer = drawer;
        _mapControlButtons = mapControlButtons;
        view.Resources = resources;
        resources.Add("NotConverter", notConverter);
        isNullToBooleanConverter.IsInverted = true;
        resources.Add("IsNotNullToBooleanConverter", isNullToBooleanConverter);
        resources.Add("MultiBooleanAndConverter", multiBooleanAndConverter);
        resources.Add("MultiBooleanOrConverter", multiBooleanOrConverter);
        marginOrPaddingConverter.Side = Direction.Top;
        resources.Add("TopMarginConverter", marginOrPaddingConverter);
        view.SetBinding(Page.TitleProperty, new Binding("Title"));
        view.SetValue(ViewModelHelper.AutowireViewModelProperty, (bool?)true);

        ((IDynamicResourceHandler)extendedGrid).SetDynamicResource(VisualElement.BackgroundColorProperty, "NavigationBackgroundColor");
        extendedGrid.SetValue(VisualElement.HeightRequestProperty, 60.0);
        ((DefinitionCollection<ColumnDefinition>)extendedGrid.GetValue(Grid.ColumnDefinitionsProperty)).Add(new ColumnDefinition
        {
            Width = GridLength.Auto
        });
        ((DefinitionCollection<ColumnDefinition>)extendedGrid.GetValue(Grid.ColumnDefinitionsProperty)).Add(new ColumnDefinition
        {
            Width = GridLength.Star
        });
        ((DefinitionCollection<ColumnDefinition>)extendedGrid.GetValue(Grid.ColumnDefinitionsProperty)).Add(new ColumnDefinition
        {
            Width = GridLength.Auto
        });

        Button backButton = new Button();
        backButton.SetValue(Grid.ColumnProperty, 0);
        backButton.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
        backButton.SetBinding(Button.CommandProperty, new Binding("GoBackCommand", BindingMode.OneTime));
        backButton.SetValue(Button.FontSizeProperty, 20.0);
        backButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
        backButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("PreviewMode", BindingMode.OneWay));
        backButton.SetValue(VisualElement.RotationYProperty, 180.0);
        IconExtension backIconExtension = new IconExtension();
        backIconExtension.Source = global::Lantedor.Client.Enums.Icons.g01_Navigate_Back;
        backButton.Text = (string)((IMarkupExtension)backIconExtension).ProvideValue(null!);
        ((IDynamicResourceHandler)backButton).SetDynamicResource(Button.TextColorProperty, "Accent");
        backButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        On backButtonMarginAndroid = new On();
        backButtonMarginAndroid.Platform = new List<string>(1) { "Android" };
        backButtonMarginAndroid.Value = "-30,2,0,0";
        OnPlatform<Thickness> backButtonMargin = new OnPlatform<Thickness>();
        backButtonMargin.Platforms.Add(backButtonMarginAndroid);
        backButton.SetValue(View.MarginProperty, (Thickness)backButtonMargin);
        extendedGrid.Children.Add(backButton);

        ExtendedStackLayout extendedStackLayout = new ExtendedStackLayout();
        extendedStackLayout.SetValue(Grid.ColumnProperty, 1);
        extendedStackLayout.SetValue(View.MarginProperty, new Thickness(30.0, 0.0, 0.0, 0.0));
        extendedStackLayout.SetBinding(TapGesture.CommandProperty, new Binding("SelectMapCommand", BindingMode.OneTime));
        extendedStackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        extendedStackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
        extendedStackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        DataTrigger previewModeTrigger = new DataTrigger(typeof(ExtendedStackLayout));
        previewModeTrigger.Binding = new Binding("PreviewMode", BindingMode.OneWay);
        previewModeTrigger.Value = "True";
        Setter previewModeMarginSetter = new Setter();
        previewModeMarginSetter.Property = View.MarginProperty;
        On previewModeMarginIos = new On();
        previewModeMarginIos.Platform = new List<string>(1) { "iOS" };
        previewModeMarginIos.Value = "0";
        OnPlatform<Thickness> previewModeMargin = new OnPlatform<Thickness>();
        previewModeMargin.Platforms.Add(previewModeMarginIos);
        On previewModeMarginAndroid = new On();
        previewModeMarginAndroid.Platform = new List<string>(1) { "Android" };
        previewModeMarginAndroid.Value = "-30,0,30,0";
        previewModeMargin.Platforms.Add(previewModeMarginAndroid);
        previewModeMarginSetter.Value = previewModeMargin;
        previewModeTrigger.Setters.Add(previewModeMarginSetter);
        extendedStackLayout.Triggers.Add(previewModeTrigger);
        DataTrigger fixedMapTrigger = new DataTrigger(typeof(ExtendedStackLayout));
        fixedMapTrigger.Binding = new Binding("AllowChangingMaps", BindingMode.OneWay);
        fixedMapTrigger.Value = "False";
        Setter fixedMapCommandSetter = new Setter();
        fixedMapCommandSetter.Property = TapGesture.CommandProperty;
        fixedMapCommandSetter.Value = null;
        fixedMapTrigger.Setters.Add(fixedMapCommandSetter);
        extendedStackLayout.Triggers.Add(fixedMapTrigger);
        ExtendedLabel extendedLabel = new ExtendedLabel();
        extendedLabel.SetValue(Label.FontSizeProperty, 22.0);
        extendedLabel.SetValue(Label.LineBreakModeProperty, Microsoft.Maui.LineBreakMode.TailTruncation);
        extendedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        extendedLabel.SetValue(Label.MaxLinesProperty, 1);
        extendedLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneWay));
        ((IDynamicResourceHandler)extendedLabel).SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        extendedStackLayout.Children.Add(extendedLabel);
        Image chevronImage = new Image();
        chevronImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowChangingMaps", BindingMode.OneWay));
        FontImageSource chevronIcon = new FontImageSource();
        chevronIcon.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
        IconExtension chevronIconExtension = new IconExtension();
        chevronIconExtension.Source = global::Lantedor.Client.Enums.Icons.g03_Chevron_Right;
        chevronIcon.Glyph = (string)((IMarkupExtension)chevronIconExtension).ProvideValue(null!);
        chevronIcon.SetValue(FontImageSource.SizeProperty, 16.0);
        ((IDynamicResourceHandler)chevronIcon).SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");
        chevronImage.SetValue(Image.SourceProperty, chevronIcon);
        extendedStackLayout.Children.Add(chevronImage);
        extendedGrid.Children.Add(extendedStackLayout);

        ExtendedLabel doneLabel = new ExtendedLabel();
        doneLabel.SetValue(Grid.ColumnProperty, 2);
        doneLabel.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 16.0, 0.0));
        doneLabel.SetBinding(TapGesture.CommandProperty, new Binding("ChooseCoordinateCommand", BindingMode.OneTime));
        doneLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
        doneLabel.SetValue(Label.FontSizeProperty, 16.0);
        doneLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
        doneLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("LocationPickerMode", BindingMode.OneWay));
        ResourceExtension doneTextExtension = new ResourceExtension();
        doneTextExtension.Source = "STR_DONE";
        doneLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)doneTextExtension).ProvideValue(null!));
        ((IDynamicResourceHandler)doneLabel).SetDynamicResource(Label.TextColorProperty, "Accent");
        doneLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        extendedGrid.Children.Add(doneLabel);
        view.SetValue(NavigationPage.TitleViewProperty, extendedGrid);

        ExtendedToolbarItem filterItem = new ExtendedToolbarItem();
        filterItem.SetValue(Element.AutomationIdProperty, "Filter");
        filterItem.SetBinding(MenuItem.CommandProperty, new Binding("MapOptionCommand", BindingMode.OneTime));
        filterItem.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("PreviewMode", BindingMode.OneWay, (IValueConverter)resources["NotConverter"]));
        filterItem.Order = ToolbarItemOrder.Primary;
        filterItem.Priority = 2;
        FontImageSource filterIcon = new FontImageSource();
        filterIcon.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
        IconExtension filterIconExtension = new IconExtension();
        filterIconExtension.ToXamlUnicode = true;
        filterIconExtension.Source = global::Lantedor.Client.Enums.Icons.b38_Filter;
        filterIcon.Glyph = (string)((IMarkupExtension)filterIconExtension).ProvideValue(null!);
        filterIcon.SetValue(FontImageSource.SizeProperty, 20.0);
        ((IDynamicResourceHandler)filterIcon).SetDynamicResource(FontImageSource.ColorProperty, "Accent");
        filterItem.SetValue(MenuItem.IconImageSourceProperty, filterIcon);
        view.ToolbarItems.Add(filterItem);

        ExtendedToolbarItem searchItem = new ExtendedToolbarItem();
        searchItem.SetBinding(MenuItem.CommandProperty, new Binding("SearchCommand", BindingMode.OneTime));
        searchItem.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("PreviewMode", BindingMode.OneWay, (IValueConverter)resources["NotConverter"]));
        searchItem.Order = ToolbarItemOrder.Primary;
        searchItem.Priority = 4;
        FontImageSource searchIcon = new FontImageSource();
        searchIcon.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
        IconExtension searchIconExtension = new IconExtension();
        searchIconExtension.ToXamlUnicode = true;
        searchIconExtension.Source = global::Lantedor.Client.Enums.Icons.b28_Search;
        searchIcon.Glyph = (string)((IMarkupExtension)searchIconExtension).ProvideValue(null!);
        searchIcon.SetValue(FontImageSource.SizeProperty, 20.0);
        ((IDynamicResourceHandler)searchIcon).SetDynamicResource(FontImageSource.ColorProperty, "Accent");
        searchItem.SetValue(MenuItem.IconImageSourceProperty, searchIcon);
        view.ToolbarItems.Add(searchItem);

        ViewModelBinding viewModelBinding = new ViewModelBinding();
        viewModelBinding.PropertyName = "Drawer";
        viewModelBinding.SetValue(BindableObject.BindingContextProperty, view);
        drawer.SetValue(ViewModelHelper.ViewModelBindingProperty, viewModelBinding);
        mainGrid.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: view));

        MapEngineTemplateSelectorView mapEngineTemplateSelectorView = new MapEngineTemplateSelectorView();
        mapEngineTemplateSelectorView.SetBinding(MapEngineTemplateSelectorView.MapEngineImplementationProperty, new Binding("MapEngineImplementation", BindingMode.OneWay));
        mapEngineTemplateSelectorView.SetBinding(MapEngineTemplateSelectorView.MapEngineProperty, new Binding("MapEngine", BindingMode.OneWayToSource));
        RelativeSourceExtension relativeSourceExtension = new RelativeSourceExtension();
        relativeSourceExtension.AncestorType = typeof(MapPageViewModel);
        RelativeBindingSource relativeSource = ((IMarkupExtension<RelativeBindingSource>)relativeSourceExtension).ProvideValue(null!);
        mapEngineTemplateSelectorView.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: relativeSource));
        mainGrid.Children.Add(mapEngineTemplateSelectorView);

        Label label = new Label();
        label.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, label.GetType()));
        label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        label.StyleId = "lblErrorMessageMapPage";
        label.SetBinding(Label.TextProperty, new Binding("ErrorMessage", BindingMode.OneWay));
        ((IDynamicResourceHandler)label).SetDynamicResource(Label.TextColorProperty, "ForegroundDisabledColor");
        label.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        mainGrid.Children.Add(label);

        ActivityIndicator activityIndicator = new ActivityIndicator();
        activityIndicator.SetValue(VisualElement.HeightRequestProperty, 32.0);
        activityIndicator.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        activityIndicator.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        activityIndicator.SetValue(VisualElement.WidthRequestProperty, 32.0);
        MultiBinding loadingIndicatorBinding = new MultiBinding();
        loadingIndicatorBinding.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        loadingIndicatorBinding.Bindings.Add(new Binding("MapEngine", converter: (IValueConverter)resources["IsNotNullToBooleanConverter"]));
        loadingIndicatorBinding.Bindings.Add(new Binding("MapEngine.IsTrackingModeEnabled", converter: (IValueConverter)resources["NotConverter"]));
        loadingIndicatorBinding.Bindings.Add(new Binding("IsObservingViewChanges"));
        MultiBinding busyBinding = new MultiBinding();
        busyBinding.Converter = (IMultiValueConverter)resources["MultiBooleanOrConverter"];
        busyBinding.Bindings.Add(new Binding("InitialQueryDone", converter: (IValueConverter)resources["NotConverter"]));
        busyBinding.Bindings.Add(new Binding("IsRefreshing"));
        busyBinding.Bindings.Add(new Binding("IsCreatingViews"));
        loadingIndicatorBinding.Bindings.Add(busyBinding);
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, loadingIndicatorBinding);
        mainGrid.Children.Add(activityIndicator);

        ExtendedImage extendedImage = new ExtendedImage();
        extendedImage.SetBinding(View.MarginProperty, new Binding("Height", converter: (IValueConverter)resources["TopMarginConverter"], source: extendedGrid));
        extendedImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        extendedImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        extendedImage.SetValue(VisualElement.HeightRequestProperty, 30.0);
        ResourceExtension crosshairExtension = new ResourceExtension();
        crosshairExtension.Source = "crosshair.png";
        extendedImage.SetBinding(Image.SourceProperty, ((IMarkupExtension<BindingBase>)crosshairExtension).ProvideValue(null!));
        extendedImage.SetValue(VisualElement.InputTransparentProperty, true);
        extendedImage.SetValue(VisualElement.WidthRequestProperty, 30.0);
        MultiBinding crosshairVisibleBinding = new MultiBinding();
        crosshairVisibleBinding.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        crosshairVisibleBinding.Bindings.Add(new Binding("LocationPickerMode"));
        crosshairVisibleBinding.Bindings.Add(new Binding("IsMapLoaded"));
        extendedImage.SetBinding(VisualElement.IsVisibleProperty, crosshairVisibleBinding);
        mainGrid.Children.Add(extendedImage);

        mapControlButtons.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
        mapControlButtons.SetBinding(MapControlButtons.GeolocationModeProperty, new Binding("MapEngine.GeolocationMode"));
        mapControlButtons.SetBinding(MapControlButtons.GeolocationModeBeforeDisabledProperty, new Binding("MapEngine.GeolocationModeBeforeDisabled"));
        mapControlButtons.SetBinding(MapControlButtons.IsPreviewModeProperty, new Binding("PreviewMode"));
        mapControlButtons.SetBinding(MapControlButtons.HasSupportForSatelliteMapProperty, new Binding("HasSupportForSatelliteMap"));
        mapControlButtons.SetBinding(MapControlButtons.IsSatelliteMapProperty, new Binding("IsSatelliteMap"));
        mapControlButtons.SetBinding(MapControlButtons.HasPresetsProperty, new Binding("HasPresets"));
        mapControlButtons.SetBinding(MapControlButtons.IsLeafletMapProperty, new Binding("IsLeafletMap"));
        mapControlButtons.SetBinding(MapControlButtons.CanZoomInProperty, new Binding("MapEngine.CanZoomIn"));
        mapControlButtons.SetBinding(MapControlButtons.CanZoomOutProperty, new Binding("MapEngine.CanZoomOut"));
        mapControlButtons.SetBinding(MapControlButtons.ExternalActionsSourceProperty, new Binding("ExternalModuleActions"));
        mapControlButtons.SetBinding(MapControlButtons.ShowPresetsCommandProperty, new Binding("ShowPresetsCommand"));
        mapControlButtons.SetBinding(MapControlButtons.ZoomInCommandProperty, new Binding("MapEngine.ZoomInCommand"));
        mapControlButtons.SetBinding(MapControlButtons.ZoomOutCommandProperty, new Binding("MapEngine.ZoomOutCommand"));
        mapControlButtons.SetBinding(MapControlButtons.ToggleTrackingCommandProperty, new Binding("ToggleTrackingCommand"));
        mapControlButtons.SetBinding(MapControlButtons.ToggleMapTypeChangeCommandProperty, new Binding("ToggleMapTypeChangeCommand"));
        On controlButtonsAlignmentAndroid = new On();
        controlButtonsAlignmentAndroid.Platform = new List<string>(1) { "Android" };
        controlButtonsAlignmentAndroid.Value = "Fill";
        OnPlatform<LayoutOptions> controlButtonsAlignment = new OnPlatform<LayoutOptions>();
        controlButtonsAlignment.Platforms.Add(controlButtonsAlignmentAndroid);
        On controlButtonsAlignmentIos = new On();
        controlButtonsAlignmentIos.Platform = new List<string>(1) { "iOS" };
        controlButtonsAlignmentIos.Value = "End";
        controlButtonsAlignment.Platforms.Add(controlButtonsAlignmentIos);
        mapControlButtons.SetValue(View.VerticalOptionsProperty, (LayoutOptions)controlButtonsAlignment);
        On controlButtonsMarginAndroid = new On();
        controlButtonsMarginAndroid.Platform = new List<string>(1) { "Android" };
        controlButtonsMarginAndroid.Value = "0,60,11,100";
        OnPlatform<Thickness> controlButtonsMargin = new OnPlatform<Thickness>();
        controlButtonsMargin.Platforms.Add(controlButtonsMarginAndroid);
        On controlButtonsMarginIos = new On();
        controlButtonsMarginIos.Platform = new List<string>(1) { "iOS" };
        controlButtonsMarginIos.Value = "0,0,10,54";
        controlButtonsMargin.Platforms.Add(controlButtonsMarginIos);
        mapControlButtons.SetValue(View.MarginProperty, (Thickness)controlButtonsMargin);
        MultiBinding controlButtonsVisibleBinding = new MultiBinding();
        controlButtonsVisibleBinding.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        controlButtonsVisibleBinding.Bindings.Add(new Binding("IsMapLoaded"));
        controlButtonsVisibleBinding.Bindings.Add(new Binding("Drawer.IsShown", converter: (IValueConverter)resources["NotConverter"]));
        mapControlButtons.SetBinding(VisualElement.IsVisibleProperty, controlButtonsVisibleBinding);
        MultiBinding canToggleTrackingBinding = new MultiBinding();
        canToggleTrackingBinding.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        canToggleTrackingBinding.Bindings.Add(new Binding("MapEngine.HasLocationPermission"));
        canToggleTrackingBinding.Bindings.Add(new Binding("IsGeoLocalisedMap"));
        mapControlButtons.SetBinding(MapControlButtons.CanToggleTrackingProperty, canToggleTrackingBinding);
        DataTrigger leafletMapTrigger = new DataTrigger(typeof(MapControlButtons));
        leafletMapTrigger.Binding = new Binding("IsLeafletMap");
        leafletMapTrigger.Value = "True";
        Setter leafletMapMarginSetter = new Setter();
        leafletMapMarginSetter.Property = View.MarginProperty;
        On leafletMapMarginAndroid = new On();
        leafletMapMarginAndroid.Platform = new List<string>(1) { "Android" };
        leafletMapMarginAndroid.Value = "0,60,11,6";
        OnPlatform<Thickness> leafletMapMargin = new OnPlatform<Thickness>();
        leafletMapMargin.Platforms.Add(leafletMapMarginAndroid);
        On leafletMapMarginIos = new On();
        leafletMapMarginIos.Platform = new List<string>(1) { "iOS" };
        leafletMapMarginIos.Value = "0,0,10,6";
        leafletMapMargin.Platforms.Add(leafletMapMarginIos);
        leafletMapMarginSetter.Value = leafletMapMargin;
        leafletMapTrigger.Setters.Add(leafletMapMarginSetter);
        mapControlButtons.Triggers.Add(leafletMapTrigger);
        mainGrid.Children.Add(mapControlButtons);

        drawer.SetValue(Drawer.MainContentProperty, mainGrid);
        view.SetValue(ContentPage.ContentProperty, drawer);
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private MapPage _ctl;

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private ExtendedGrid HeaderMapGrid;

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private Drawer _drawer;

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private MapControlButtons _mapControlButtons;

    public MapPage()
    {
        InitializeComponent();
    }
}
