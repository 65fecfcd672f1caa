/*
 * Builds the incident type list page in code as a five-row grid: a navigation bar with a cancel
 * label and a localized title, a search view, a breadcrumb hidden while searching, a
 * pull-to-refresh list, and a result-count footer hidden while refreshing. The list's template
 * selector picks between the category and type templates, which are also kept as page resources
 * with the converters. Bindings are string paths, with ViewModelHelper's autowire property set on
 * both the page and the breadcrumb.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.Windows.Controls.Controls.Views;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

/// <summary>
/// Defines the incident type list page
/// </summary>
public partial class IncidentTypeListPage : ContentPage
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    public IncidentTypeListPage()
    {
        // Builds the whole page in code with no XAML file, so every converter, template and
        // binding is created in InitializeComponent rather than loaded from markup.
        this.InitializeComponent();
    }

    /// <summary>
    /// Builds the page layout
    /// </summary>
    private void InitializeComponent()
    {
        var resultsCountConverter = new ResultsCountConverter();
        var notConverter = new NotConverter();
        var iconToImageConverter = new IconToImageConverter();

        this.SetValue(ViewModelHelper.AutowireViewModelProperty, true);

        this.StyleClass = new[] {"ThreatLevelPageHeader"};
        this.SetValue(NavigationPage.HasBackButtonProperty, false);
        this.SetValue(NavigationPage.HasNavigationBarProperty, false);

        this.Resources.Add("ResultsCountConverter", resultsCountConverter);
        this.Resources.Add("NotConverter", notConverter);
        this.Resources.Add("IconToImageConverter", iconToImageConverter);

        var categoryTemplate = new DataTemplate(this.LoadDataTemplate);
        this.Resources.Add("CategoryTemplate", categoryTemplate);

        var typeTemplate = new DataTemplate(() => new TypeTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate());
        this.Resources.Add("TypeTemplate", typeTemplate);

        var rootGrid = new Grid();
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
        rootGrid.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto));

        // Navigation bar
        var navigationBar = new Grid();
        navigationBar.SetValue(Grid.RowProperty, 0);
        navigationBar.StyleClass = new List<string> {"NavigationBar"};
        navigationBar.ColumnDefinitions = new ColumnDefinitionCollection(
            new ColumnDefinition(new GridLength(0.3, GridUnitType.Star)),
            new ColumnDefinition(new GridLength(0.4, GridUnitType.Star)),
            new ColumnDefinition(new GridLength(0.3, GridUnitType.Star)));

        var cancelLabel = new ExtendedLabel();
        cancelLabel.SetBinding(TapGesture.CommandProperty, new Binding("CancelCommand", BindingMode.OneTime));
        cancelLabel.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Medium, cancelLabel.GetType()));
        cancelLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
        cancelLabel.SetBinding(Label.TextProperty, CreateResourceBinding("STR_CANCEL"));
        cancelLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
        cancelLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        navigationBar.Children.Add(cancelLabel);

        var titleLabel = new ExtendedLabel();
        titleLabel.SetValue(Grid.ColumnProperty, 1);
        titleLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
        titleLabel.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Medium, titleLabel.GetType()));
        titleLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        titleLabel.SetBinding(Label.TextProperty, CreateResourceBinding("STE_LABEL_TYPES"));
        titleLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        titleLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
        navigationBar.Children.Add(titleLabel);

        rootGrid.Children.Add(navigationBar);

        // Search
        var searchView = new SearchView();
        searchView.SetValue(Grid.RowProperty, 1);
        searchView.SetBinding(SearchView.SearchCommandProperty, new Binding("SearchCommand", BindingMode.OneTime));
        searchView.SetBinding(SearchView.SearchStringProperty, new Binding("SearchText", BindingMode.TwoWay));
        rootGrid.Children.Add(searchView);

        // Breadcrumb
        var breadcrumb = new Breadcrumb();
        breadcrumb.SetValue(Grid.RowProperty, 2);
        breadcrumb.SetValue(ShadowEffect.ColorProperty, Colors.Black);
        breadcrumb.SetValue(ShadowEffect.DistanceXProperty, 0d);
        breadcrumb.SetValue(ShadowEffect.DistanceYProperty, 4d);
        breadcrumb.SetValue(ShadowEffect.HasShadowProperty, true);
        breadcrumb.SetValue(ShadowEffect.RadiusProperty, 4d);
        breadcrumb.SetValue(ViewModelHelper.AutowireViewModelProperty, true);

        var breadcrumbBinding = new ViewModelBinding {PropertyName = "Breadcrumb"};
        breadcrumbBinding.SetValue(BindableObject.BindingContextProperty, this);
        breadcrumb.SetValue(ViewModelHelper.ViewModelBindingProperty, breadcrumbBinding);

        breadcrumb.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
        breadcrumb.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearching", converter: notConverter));
        rootGrid.Children.Add(breadcrumb);

        // Incident type list
        var refreshView = new RefreshView();
        refreshView.SetValue(Grid.RowProperty, 3);
        refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand", BindingMode.OneTime));
        refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing", BindingMode.TwoWay));

        var collectionView = new CollectionView();
        collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("VisibleItems", BindingMode.OneTime));
        collectionView.SetValue(SelectableItemsView.SelectionModeProperty, SelectionMode.None);

        var templateSelector = new IncidentTypeDataTemplateSelector();
        templateSelector.CategoryTemplate = categoryTemplate;
        templateSelector.TypeTemplate = typeTemplate;
        collectionView.SetValue(ItemsView.ItemTemplateProperty, templateSelector);

        refreshView.SetValue(ContentView.ContentProperty, collectionView);
        rootGrid.Children.Add(refreshView);

        // Result count
        var footerGrid = new Grid();
        footerGrid.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
        footerGrid.SetValue(Grid.RowProperty, 4);

        var resultCountLabel = new ExtendedLabel();
        resultCountLabel.SetValue(View.MarginProperty, new Thickness(0d, 12d, 0d, 12d));
        resultCountLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
        resultCountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefreshing", BindingMode.OneWay, notConverter));
        resultCountLabel.StyleId = "lblResultCountEntityBrowserCtl";
        resultCountLabel.SetBinding(Label.TextProperty, new Binding("VisibleItems.Count", converter: resultsCountConverter));
        resultCountLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
        footerGrid.Children.Add(resultCountLabel);

        rootGrid.Children.Add(footerGrid);

        this.SetValue(ContentPage.ContentProperty, rootGrid);
    }

    /// <summary>
    /// Creates a binding to a localized resource string
    /// </summary>
    private static BindingBase CreateResourceBinding(string source)
    {
        // Called outside XAML parsing, so a fresh XamlServiceProvider is passed to ProvideValue;
        // it returns a binding, so the text can follow its source instead of being fixed once.
        IMarkupExtension<BindingBase> resource = new ResourceExtension {Source = source};
        // For example, STR_CANCEL yields the cancel label's text binding and STE_LABEL_TYPES the
        // title's, so both labels take their text from the same resource lookup.
        return resource.ProvideValue(new XamlServiceProvider());
    }
}
