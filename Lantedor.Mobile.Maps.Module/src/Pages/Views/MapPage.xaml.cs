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
        NotConverter converter = new NotConverter();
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
        resources.Add("NotConverter", converter);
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
        ((DefinitionCollection<ColumnDefinition>)((BindableObject)extendedGrid).GetValue(Grid.ColumnDefinitionsProperty)).Add(new ColumnDefinition
        {
            Width = GridLength.Auto
        });
        ((DefinitionCollection<ColumnDefinition>)((BindableObject)extendedGrid).GetValue(Grid.ColumnDefinitionsProperty)).Add(new ColumnDefinition
        {
            Width = GridLength.Star
        });
        ((DefinitionCollection<ColumnDefinition>)((BindableObject)extendedGrid).GetValue(Grid.ColumnDefinitionsProperty)).Add(new ColumnDefinition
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
        IconExtension iconExtension = new IconExtension();
        iconExtension.Source = global::Lantedor.Client.Enums.Icons.g01_Navigate_Back;
        var text = ((IMarkupExtension)iconExtension).ProvideValue(null!);
        backButton.Text = (string)text;
        ((IDynamicResourceHandler)backButton).SetDynamicResource(Button.TextColorProperty, "Accent");
        backButton.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        On item = new On();
        item.Platform = new List<string>(1) { "Android" };
        item.Value = "-30,2,0,0";
        OnPlatform<Thickness> onPlatform = new OnPlatform<Thickness>();
        onPlatform.Platforms.Add(item);
        backButton.SetValue(View.MarginProperty, (Thickness)onPlatform);
        extendedGrid.Children.Add(backButton);

        ExtendedStackLayout extendedStackLayout = new ExtendedStackLayout();
        extendedStackLayout.SetValue(Grid.ColumnProperty, 1);
        extendedStackLayout.SetValue(View.MarginProperty, new Thickness(30.0, 0.0, 0.0, 0.0));
        extendedStackLayout.SetBinding(TapGesture.CommandProperty, new Binding("SelectMapCommand", BindingMode.OneTime));
        extendedStackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        extendedStackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
        extendedStackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        DataTrigger dataTrigger = new DataTrigger(typeof(ExtendedStackLayout));
        dataTrigger.Binding = new Binding("PreviewMode", BindingMode.OneWay);
        dataTrigger.Value = "True";
        Setter setter2 = new Setter();
        setter2.Property = View.MarginProperty;
        On item2 = new On();
        item2.Platform = new List<string>(1) { "iOS" };
        item2.Value = "0";
        OnPlatform<Thickness> onPlatform2 = new OnPlatform<Thickness>();
        onPlatform2.Platforms.Add(item2);
        On item3 = new On();
        item3.Platform = new List<string>(1) { "Android" };
        item3.Value = "-30,0,30,0";
        onPlatform2.Platforms.Add(item3);
        setter2.Value = onPlatform2;
        dataTrigger.Setters.Add(setter2);
        extendedStackLayout.Triggers.Add(dataTrigger);
        DataTrigger dataTrigger2 = new DataTrigger(typeof(ExtendedStackLayout));
        dataTrigger2.Binding = new Binding("AllowChangingMaps", BindingMode.OneWay);
        dataTrigger2.Value = "False";
        Setter setter3 = new Setter();
        setter3.Property = TapGesture.CommandProperty;
        setter3.Value = null;
        dataTrigger2.Setters.Add(setter3);
        extendedStackLayout.Triggers.Add(dataTrigger2);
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
        FontImageSource fontImageSource = new FontImageSource();
        fontImageSource.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
        IconExtension iconExtension2 = new IconExtension();
        iconExtension2.Source = global::Lantedor.Client.Enums.Icons.g03_Chevron_Right;
        var glyph = ((IMarkupExtension)iconExtension2).ProvideValue(null!);
        fontImageSource.Glyph = (string)glyph;
        fontImageSource.SetValue(FontImageSource.SizeProperty, 16.0);
        ((IDynamicResourceHandler)fontImageSource).SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");
        chevronImage.SetValue(Image.SourceProperty, fontImageSource);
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
        ResourceExtension resourceExtension = new ResourceExtension();
        resourceExtension.Source = "STR_DONE";
        var result15 = ((IMarkupExtension<BindingBase>)resourceExtension).ProvideValue(null!);
        doneLabel.SetBinding(Label.TextProperty, result15);
        ((IDynamicResourceHandler)doneLabel).SetDynamicResource(Label.TextColorProperty, "Accent");
        doneLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        extendedGrid.Children.Add(doneLabel);
        view.SetValue(NavigationPage.TitleViewProperty, extendedGrid);

        ExtendedToolbarItem extendedButtonForMenuBar = new ExtendedToolbarItem();
        extendedButtonForMenuBar.SetValue(Element.AutomationIdProperty, "Filter");
        extendedButtonForMenuBar.SetBinding(MenuItem.CommandProperty, new Binding("MapOptionCommand", BindingMode.OneTime));
        extendedButtonForMenuBar.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("PreviewMode", BindingMode.OneWay, (IValueConverter)resources["NotConverter"]));
        extendedButtonForMenuBar.Order = ToolbarItemOrder.Primary;
        extendedButtonForMenuBar.Priority = 2;
        FontImageSource fontImageSource2 = new FontImageSource();
        fontImageSource2.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
        IconExtension iconExtension4 = new IconExtension();
        iconExtension4.ToXamlUnicode = true;
        iconExtension4.Source = global::Lantedor.Client.Enums.Icons.b38_Filter;
        var glyph2 = ((IMarkupExtension)iconExtension4).ProvideValue(null!);
        fontImageSource2.Glyph = (string)glyph2;
        fontImageSource2.SetValue(FontImageSource.SizeProperty, 20.0);
        ((IDynamicResourceHandler)fontImageSource2).SetDynamicResource(FontImageSource.ColorProperty, "Accent");
        extendedButtonForMenuBar.SetValue(MenuItem.IconImageSourceProperty, fontImageSource2);
        ((Page)view).ToolbarItems.Add(extendedButtonForMenuBar);

        ExtendedToolbarItem extendedButtonForMenuBar2 = new ExtendedToolbarItem();
        extendedButtonForMenuBar2.SetBinding(MenuItem.CommandProperty, new Binding("SearchCommand", BindingMode.OneTime));
        extendedButtonForMenuBar2.SetBinding(ExtendedToolbarItem.IsVisibleProperty, new Binding("PreviewMode", BindingMode.OneWay, (IValueConverter)resources["NotConverter"]));
        extendedButtonForMenuBar2.Order = ToolbarItemOrder.Primary;
        extendedButtonForMenuBar2.Priority = 4;
        FontImageSource fontImageSource3 = new FontImageSource();
        fontImageSource3.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
        IconExtension iconExtension3 = new IconExtension();
        iconExtension3.ToXamlUnicode = true;
        iconExtension3.Source = global::Lantedor.Client.Enums.Icons.b28_Search;
        var glyph3 = ((IMarkupExtension)iconExtension3).ProvideValue(null!);
        fontImageSource3.Glyph = (string)glyph3;
        fontImageSource3.SetValue(FontImageSource.SizeProperty, 20.0);
        ((IDynamicResourceHandler)fontImageSource3).SetDynamicResource(FontImageSource.ColorProperty, "Accent");
        extendedButtonForMenuBar2.SetValue(MenuItem.IconImageSourceProperty, fontImageSource3);
        ((Page)view).ToolbarItems.Add(extendedButtonForMenuBar2);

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
        MultiBinding multiBinding2 = new MultiBinding();
        multiBinding2.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        multiBinding2.Bindings.Add(new Binding("MapEngine", converter: (IValueConverter)resources["IsNotNullToBooleanConverter"]));
        multiBinding2.Bindings.Add(new Binding("MapEngine.IsTrackingModeEnabled", converter: (IValueConverter)resources["NotConverter"]));
        multiBinding2.Bindings.Add(new Binding("IsObservingViewChanges"));
        MultiBinding multiBinding = new MultiBinding();
        multiBinding.Converter = (IMultiValueConverter)resources["MultiBooleanOrConverter"];
        multiBinding.Bindings.Add(new Binding("InitialQueryDone", converter: (IValueConverter)resources["NotConverter"]));
        multiBinding.Bindings.Add(new Binding("IsRefreshing"));
        multiBinding.Bindings.Add(new Binding("IsCreatingViews"));
        multiBinding2.Bindings.Add(multiBinding);
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, multiBinding2);
        mainGrid.Children.Add(activityIndicator);

        ExtendedImage extendedImage = new ExtendedImage();
        extendedImage.SetBinding(View.MarginProperty, new Binding("Height", converter: (IValueConverter)resources["TopMarginConverter"], source: extendedGrid));
        extendedImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        extendedImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        extendedImage.SetValue(VisualElement.HeightRequestProperty, 30.0);
        ResourceExtension resourceExtension2 = new ResourceExtension();
        resourceExtension2.Source = "crosshair.png";
        var result39 = ((IMarkupExtension<BindingBase>)resourceExtension2).ProvideValue(null!);
        extendedImage.SetBinding(Image.SourceProperty, result39);
        extendedImage.SetValue(VisualElement.InputTransparentProperty, true);
        extendedImage.SetValue(VisualElement.WidthRequestProperty, 30.0);
        MultiBinding multiBinding4 = new MultiBinding();
        multiBinding4.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        multiBinding4.Bindings.Add(new Binding("LocationPickerMode"));
        multiBinding4.Bindings.Add(new Binding("IsMapLoaded"));
        extendedImage.SetBinding(VisualElement.IsVisibleProperty, multiBinding4);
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
        On item6 = new On();
        item6.Platform = new List<string>(1) { "Android" };
        item6.Value = "Fill";
        OnPlatform<LayoutOptions> onPlatform3 = new OnPlatform<LayoutOptions>();
        onPlatform3.Platforms.Add(item6);
        On item7 = new On();
        item7.Platform = new List<string>(1) { "iOS" };
        item7.Value = "End";
        onPlatform3.Platforms.Add(item7);
        mapControlButtons.SetValue(View.VerticalOptionsProperty, (LayoutOptions)onPlatform3);
        On item4 = new On();
        item4.Platform = new List<string>(1) { "Android" };
        item4.Value = "0,60,11,100";
        OnPlatform<Thickness> onPlatform4 = new OnPlatform<Thickness>();
        onPlatform4.Platforms.Add(item4);
        On item5 = new On();
        item5.Platform = new List<string>(1) { "iOS" };
        item5.Value = "0,0,10,54";
        onPlatform4.Platforms.Add(item5);
        mapControlButtons.SetValue(View.MarginProperty, (Thickness)onPlatform4);
        MultiBinding multiBinding5 = new MultiBinding();
        multiBinding5.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        multiBinding5.Bindings.Add(new Binding("IsMapLoaded"));
        multiBinding5.Bindings.Add(new Binding("Drawer.IsShown", converter: (IValueConverter)resources["NotConverter"]));
        mapControlButtons.SetBinding(VisualElement.IsVisibleProperty, multiBinding5);
        MultiBinding multiBinding6 = new MultiBinding();
        multiBinding6.Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"];
        multiBinding6.Bindings.Add(new Binding("MapEngine.HasLocationPermission"));
        multiBinding6.Bindings.Add(new Binding("IsGeoLocalisedMap"));
        mapControlButtons.SetBinding(MapControlButtons.CanToggleTrackingProperty, multiBinding6);
        DataTrigger dataTrigger3 = new DataTrigger(typeof(MapControlButtons));
        dataTrigger3.Binding = new Binding("IsLeafletMap");
        dataTrigger3.Value = "True";
        Setter setter = new Setter();
        setter.Property = View.MarginProperty;
        On item8 = new On();
        item8.Platform = new List<string>(1) { "Android" };
        item8.Value = "0,60,11,6";
        OnPlatform<Thickness> onPlatform5 = new OnPlatform<Thickness>();
        onPlatform5.Platforms.Add(item8);
        On item9 = new On();
        item9.Platform = new List<string>(1) { "iOS" };
        item9.Value = "0,0,10,6";
        onPlatform5.Platforms.Add(item9);
        setter.Value = onPlatform5;
        dataTrigger3.Setters.Add(setter);
        mapControlButtons.Triggers.Add(dataTrigger3);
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
