/*
 * Builds the camera events page in code: registers converters, templates and a style, then lays
 * out list and two-column thumbnail views toggled by IsListMode, a results footer and an event
 * info overlay.
 */
namespace Lantedor.Mobile.Video.Pages.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

public partial class CameraEventsReportPage : Microsoft.Maui.Controls.ContentPage
{
    /// <summary>
    /// ctl is set to this before any resource or child is built, so the event info binding further
    /// down can use it as its context.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull("ctl")]
    private void InitializeComponent()
    {
        var notConverter = new Lantedor.Mobile.UI.Converters.NotConverter();
        var isListModeImageSourceConverter = new Lantedor.Mobile.Windows.Controls.Converters.IsListModeImageSourceConverter();
        var smartTimeConverter = new Lantedor.Mobile.Windows.Controls.Converters.SmartTimeToStringConverter();
        var bookmarkMessageToDetailsConverter = new Lantedor.Mobile.Windows.Controls.Converters.BookmarkMessageToDetailsConverter();
        var resultsCountConverter = new Lantedor.Mobile.Windows.Controls.Converters.ResultsCountConverter();
        var eventTypeToIconConverter = new Lantedor.Mobile.Windows.Controls.Converters.EventTypeToIconConverter();
        var eventTypeToIconStringConverter = new Lantedor.Mobile.Windows.Controls.Converters.EventTypeToIconStringConverter();
        var multiBooleanOrConverter = new Lantedor.Mobile.UI.Converters.MultiBooleanOrConverter();
        var multiBooleanAndConverter = new Lantedor.Mobile.UI.Converters.MultiBooleanAndConverter();
        var selectedToBackgroundColor = new Lantedor.Mobile.UI.Converters.BoolToBackgroundColorConverter();
        var resources = new ResourceDictionary();

        INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("ctl", this);
        if (StyleId is null) StyleId = "ctl";
        ctl = this;

        Resources = resources;
        resources.Add("NotConverter", notConverter);
        resources.Add("IsListModeImageSourceConverter", isListModeImageSourceConverter);
        resources.Add("SmartTimeConverter", smartTimeConverter);
        resources.Add("BookmarkMessageToDetailsConverter", bookmarkMessageToDetailsConverter);
        resources.Add("ResultsCountConverter", resultsCountConverter);
        resources.Add("EventTypeToIconConverter", eventTypeToIconConverter);
        resources.Add("EventTypeToIconStringConverter", eventTypeToIconStringConverter);
        resources.Add("MultiBooleanOrConverter", multiBooleanOrConverter);
        resources.Add("MultiBooleanAndConverter", multiBooleanAndConverter);
        selectedToBackgroundColor.TrueColor = "SelectedItemColor";
        selectedToBackgroundColor.FalseColor = "BackgroundColor";
        resources.Add("SelectedToBackgroundColor", selectedToBackgroundColor);

        var listTemplate = new DataTemplate(new CameraEventResultListTemplateLoader { root = this }.LoadDataTemplate);
        resources.Add("CameraEventResultListTemplate", listTemplate);
        var thumbnailTemplate = new DataTemplate(new CameraEventResultThumbnailTemplateLoader { root = this }.LoadDataTemplate);
        resources.Add("CameraEventResultThumbnailTemplate", thumbnailTemplate);

        var collectionViewStyle = new Style(typeof(CollectionView));
        collectionViewStyle.Setters.Add(new Setter
        {
            Property = ItemsView.ItemsSourceProperty,
            Value = new Binding("Results", BindingMode.OneTime)
        });
        collectionViewStyle.Setters.Add(new Setter
        {
            Property = SelectableItemsView.SelectionModeProperty,
            Value = SelectionMode.None
        });
        resources.Add(collectionViewStyle);

        SetBinding(Page.TitleProperty, Localized("STR_CAMERA_EVENTS"));
        SetValue(Lantedor.Mobile.Core.Mvvm.ViewModelHelper.AutowireViewModelProperty, true);
        StyleId = "CameraEventsReportPage";

        var viewToolbarItem = new ToolbarItem();
        viewToolbarItem.AutomationId = "View";
        viewToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("SwitchModeCommand", BindingMode.OneTime));
        viewToolbarItem.SetBinding(MenuItem.IconImageSourceProperty, new Binding("IsListMode", BindingMode.OneWay, isListModeImageSourceConverter));
        viewToolbarItem.Order = ToolbarItemOrder.Primary;
        viewToolbarItem.Priority = 0;
        viewToolbarItem.SetBinding(MenuItem.TextProperty, Localized("STE_LABEL_VIEW"));
        ToolbarItems.Add(viewToolbarItem);

        var filterToolbarItem = new ToolbarItem();
        filterToolbarItem.AutomationId = "Filter";
        filterToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("FilterCommand", BindingMode.OneTime));
        filterToolbarItem.Order = ToolbarItemOrder.Primary;
        filterToolbarItem.Priority = 1;
        var filterIcon = new FontImageSource();
        filterIcon.FontFamily = "GenFont";
        var filterGlyph = new Lantedor.Mobile.UI.IconExtension
        {
            ToXamlUnicode = true,
            Source = Lantedor.Client.Enums.Icons.Filter
        };
        filterIcon.Glyph = (string)((IMarkupExtension)filterGlyph).ProvideValue(null);
        filterIcon.Size = 24d;
        filterIcon.SetDynamicResource(FontImageSource.ColorProperty, "Accent");
        filterToolbarItem.IconImageSource = filterIcon;
        ToolbarItems.Add(filterToolbarItem);

        var layoutGrid = new Lantedor.Mobile.UI.Components.ExtendedGrid();
        CompressedLayout.SetIsHeadless(layoutGrid, true);
        layoutGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition[]
        {
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto)
        });

        var listRefreshView = new RefreshView();
        listRefreshView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListMode", BindingMode.OneWay));
        listRefreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand", BindingMode.OneTime));
        listRefreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
        var listCollectionView = new CollectionView();
        listCollectionView.ItemTemplate = listTemplate;
        listRefreshView.Content = listCollectionView;
        layoutGrid.Children.Add(listRefreshView);

        var thumbnailRefreshView = new RefreshView();
        thumbnailRefreshView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListMode", BindingMode.OneWay, notConverter));
        thumbnailRefreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand", BindingMode.OneTime));
        thumbnailRefreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
        var thumbnailCollectionView = new CollectionView();
        thumbnailCollectionView.ItemsLayout = new GridItemsLayout(2, ItemsLayoutOrientation.Vertical);
        thumbnailCollectionView.ItemTemplate = thumbnailTemplate;
        thumbnailRefreshView.Content = thumbnailCollectionView;
        layoutGrid.Children.Add(thumbnailRefreshView);

        var footer = new Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView();
        Grid.SetRow(footer, 1);
        footer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefreshing", converter: notConverter));
        footer.SetBinding(Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView.ResultsCountProperty, new Binding("ResultsCount", BindingMode.OneWay));
        footer.SetBinding(Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView.FilterCommandProperty, new Binding("FilterCommand", BindingMode.OneWay));
        footer.SetBinding(Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView.TooManyResultsProperty, new Binding("TooManyResults", BindingMode.OneWay));
        footer.SetBinding(Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView.ForceShowUseFiltersProperty, new Binding("NoCameraSelected", BindingMode.OneWay));
        layoutGrid.Children.Add(footer);

        var eventInfo = new Lantedor.Mobile.Video.Controls.Views.EventInfoControl();
        Grid.SetRowSpan(eventInfo, 2);
        var eventInfoViewModelBinding = new Lantedor.Mobile.Core.Mvvm.ViewModelBinding();
        eventInfoViewModelBinding.PropertyName = "EventInfoCtl";
        eventInfoViewModelBinding.BindingContext = ctl;
        eventInfo.SetValue(Lantedor.Mobile.Core.Mvvm.ViewModelHelper.ViewModelBindingProperty, eventInfoViewModelBinding);
        layoutGrid.Children.Add(eventInfo);

        Content = layoutGrid;
    }

    /// <summary>
    /// Evaluates the resource extension with no service provider and returns its binding, which
    /// supplies the localized title and toolbar text for the given key.
    /// </summary>
    private static BindingBase Localized(string key)
        => ((IMarkupExtension<BindingBase>)new Lantedor.Resources.ResourceExtension { Source = key }).ProvideValue(null);
}
