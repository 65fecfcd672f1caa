/*
 * Builds the incident type list page entirely in code, with no markup. A five-row grid holds a
 * header with a circular image whose tap runs the cancel command, a search bar whose text binds
 * two-way and which turns read-only while searching, and a two-column list of categories and types
 * inside a pull-to-refresh view. Bindings are typed lambdas on IncidentTypeListPageViewModel.
 */
using System.Globalization;
using FFImageLoading.Maui;
using FFImageLoading.Transformations;
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class IncidentTypeListPage : ContentPage {
    public IncidentTypeListPage() {
        InitializeComponent ();
    }

    /// <summary>
    /// Row 0 (50 units) is left empty. The refresh view spans rows 3 and 4, and the busy indicator
    /// shares row 3, so the spinner sits over the list while IsRefreshing is true.
    /// </summary>
    private void InitializeComponent() {
        // The type rows look the icon converter up here and fail without it.
        Resources.Add("IconToImageConverter", new IconToImageConverter());

        var rootGrid = new Grid {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(50),
                new RowDefinition(new GridLength(6, GridUnitType.Star)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(4, GridUnitType.Star)),
                new RowDefinition(new GridLength(8, GridUnitType.Star)))
        };

        var cancelTap = new TapGestureRecognizer();
        cancelTap.SetBinding(TapGestureRecognizer.CommandProperty, static (IncidentTypeListPageViewModel vm) => vm.CancelCommand);

        var headerImage = new CachedImage {
            Transformations = { new CircleTransformation() }
        };
        headerImage.GestureRecognizers.Add(cancelTap);

        var titleLabel = new Label {
            LineBreakMode = LineBreakMode.TailTruncation,
            LineHeight = 2,
            MaxLines = 2,
            Text = "Select Incident Type"
        };

        var titleGrid = new Grid {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(50),
                new RowDefinition(GridLength.Star)),
            Padding = new Thickness(15, 20, 15, 0)
        };
        titleGrid.Add(titleLabel, 0, 1);

        var titleRow = new Grid {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(15),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(15)),
            ColumnSpacing = 10
        };
        titleRow.Add(titleGrid, 1, 0);

        var headerGrid = new Grid {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(2, GridUnitType.Star)),
                new RowDefinition(new GridLength(3, GridUnitType.Star)))
        };
        headerGrid.Add(titleRow, 0, 0);
        headerGrid.Add(headerImage, 0, 1);
        rootGrid.Add(headerGrid, 0, 1);

        var searchBar = new SearchBar {
            Placeholder = "Type here",
            MaxLength = 64,
            Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter | KeyboardFlags.Suggestions)
        };
        searchBar.SetBinding(SearchBar.SearchCommandProperty, static (IncidentTypeListPageViewModel vm) => vm.SearchCommand);
        searchBar.SetBinding(SearchBar.TextProperty, static (IncidentTypeListPageViewModel vm) => vm.SearchText, BindingMode.TwoWay);
        searchBar.SetBinding(InputView.IsReadOnlyProperty, static (IncidentTypeListPageViewModel vm) => vm.IsSearching);
        rootGrid.Add(searchBar, 0, 2);

        var collectionView = new CollectionView {
            ItemsLayout = new GridItemsLayout(2, ItemsLayoutOrientation.Vertical),
            ItemTemplate = new IncidentTypeDataTemplateSelector {
                CategoryTemplate = new DataTemplate(LoadDataTemplate),
                TypeTemplate = new DataTemplate(() => new TypeTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate())
            }
        };
        collectionView.SetBinding(ItemsView.ItemsSourceProperty, static (IncidentTypeListPageViewModel vm) => vm.VisibleItems);

        var refreshView = new RefreshView {
            Padding = new Thickness(0, 0, 0, 25),
            Content = collectionView,
            RefreshColor = Color.FromArgb("#103C7E")
        };
        refreshView.SetBinding(RefreshView.CommandProperty, static (IncidentTypeListPageViewModel vm) => vm.RefreshCommand);
        refreshView.SetBinding(RefreshView.IsRefreshingProperty, static (IncidentTypeListPageViewModel vm) => vm.IsRefreshing, BindingMode.TwoWay);
        refreshView.SetBinding(VisualElement.IsVisibleProperty, static (IncidentTypeListPageViewModel vm) => vm.VisibleItems.Count, converter: new HasItemsConverter());
        rootGrid.Add(refreshView, 0, 3);
        Grid.SetRowSpan(refreshView, 2);

        var busyIndicator = new ActivityIndicator {
            Color = Color.FromArgb("#103C7E")
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, static (IncidentTypeListPageViewModel vm) => vm.IsRefreshing);
        rootGrid.Add(busyIndicator, 0, 3);

        this.Content = rootGrid;
    }

    /// <summary>
    /// Drives the list's visibility from the item count: any non-int value, or a count of zero,
    /// hides it.
    /// </summary>
    private sealed class HasItemsConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // A count of 3 gives true; a count of 0, or a null that is not an int, gives false.
            return value is int count && count > 0;
        }

        /// <summary>
        /// Visibility never flows back into the view model, so ConvertBack leaves the source
        /// untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return BindableProperty.UnsetValue;
        }
    }
}
