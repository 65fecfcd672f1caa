using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.General.Pages.Favorites;

/// <summary>
/// The favorites page: the favorite entities by name, above the drawer that shows the one tapped.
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

        var list = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            EmptyView = new Label
            {
                Text = ResourcesProvider.GetString("STE_LABEL_NO_FAVORITES"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            },
            ItemTemplate = new DataTemplate(() =>
            {
                var name = new Label { FontSize = 16, Margin = new Thickness(15, 12), VerticalOptions = LayoutOptions.Center };
                name.SetBinding(Label.TextProperty, new Binding(nameof(FavoriteItem.Name)));
                name.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
                name.SetBinding(TapGesture.CommandProperty, new Binding(nameof(FavoritesPageViewModel.SelectCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FavoritesPageViewModel))));
                name.SetBinding(TapGesture.CommandParameterProperty, new Binding("."));
                return name;
            }),
        };
        list.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(FavoritesPageViewModel.Favorites)));

        var refresh = new RefreshView { Content = list };
        refresh.SetBinding(RefreshView.IsRefreshingProperty, new Binding(nameof(FavoritesPageViewModel.IsRefreshing), BindingMode.TwoWay));
        refresh.SetBinding(RefreshView.CommandProperty, new Binding(nameof(FavoritesPageViewModel.RefreshCommand)));

        var drawer = new Drawer { MainContent = refresh };
        var drawerBinding = new ViewModelBinding { PropertyName = nameof(FavoritesPageViewModel.Drawer) };
        drawerBinding.SetValue(BindingContextProperty, this);
        drawer.SetValue(ViewModelHelper.ViewModelBindingProperty, drawerBinding);
        Content = drawer;

        ViewModelHelper.SetAutowireViewModel(this, true);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        (BindingContext as FavoritesPageViewModel)?.OnAppearing();
    }
}
