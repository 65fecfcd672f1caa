/*
 * Builds the favorites page in code, with no XAML. An edit toolbar button, a two-column tile list
 * with a label for when it is empty, and pull-to-refresh all bind to FavoritesPageViewModel. The
 * list sits in a RefreshView, which in turn is the main content of a Drawer. The Drawer's view
 * model comes from the page view model's Drawer property. Each appearance of the page is passed on
 * to the view model.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.General.Pages.Favorites;

/// <summary>
/// The favorites page: the favorite entities as tiles, above the drawer that shows the one tapped.
/// An edit button opens the choice of favorites.
/// </summary>
[AttachedViewModel(typeof(FavoritesPageViewModel))]
public sealed class FavoritesPage : ContentPage
{
    public FavoritesPage()
    {
        SetBinding(TitleProperty, new Binding(nameof(FavoritesPageViewModel.Title)));

        var editItem = new ToolbarItem { Text = ResourcesProvider.GetString("STE_LABEL_EDIT"), Order = ToolbarItemOrder.Primary, Priority = 1 };
        editItem.SetBinding(MenuItem.CommandProperty, new Binding(nameof(FavoritesPageViewModel.EditCommand)));
        ToolbarItems.Add(editItem);

        // Selection is off because a tapped tile is shown through the drawer, not through list
        // selection.
        var list = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            ItemsLayout = new GridItemsLayout(2, ItemsLayoutOrientation.Vertical),
            EmptyView = new Label
            {
                Text = ResourcesProvider.GetString("STE_LABEL_NO_FAVORITES"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            },
            // Each module's tile template, as the favorites list shows it.
            ItemTemplate = InstanceResolver.Resolve<FavoriteTileTemplateSelector>(),
        };
        list.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(FavoritesPageViewModel.Favorites)));

        // The drawer takes its own view model; the list stays on the page's.
        var refresh = new RefreshView { Content = list };
        refresh.SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: this));
        // TwoWay, so both the pull gesture and the view model can start or end the refresh
        // indicator.
        refresh.SetBinding(RefreshView.IsRefreshingProperty, new Binding(nameof(FavoritesPageViewModel.IsRefreshing), BindingMode.TwoWay));
        refresh.SetBinding(RefreshView.CommandProperty, new Binding(nameof(FavoritesPageViewModel.RefreshCommand)));

        var drawer = new Drawer { MainContent = refresh };
        // The binding is given the page as its context and names the view model's Drawer property.
        var drawerBinding = new ViewModelBinding { PropertyName = nameof(FavoritesPageViewModel.Drawer) };
        drawerBinding.SetValue(BindingContextProperty, this);
        drawer.SetValue(ViewModelHelper.ViewModelBindingProperty, drawerBinding);
        Content = drawer;

        // Turns on automatic view model wiring; the bindings above resolve once a binding context
        // is set.
        ViewModelHelper.SetAutowireViewModel(this, true);
    }

    protected override void OnAppearing()
    {
        // The cast gives null when no FavoritesPageViewModel is attached, and then nothing is
        // called.
        base.OnAppearing();
        (BindingContext as FavoritesPageViewModel)?.OnAppearing();
    }
}
