/*
 * Builds the tile-mode data template for cardholder items, binding a persona view's name, picture,
 * background, banner and image opacity to properties of each item. Converters and the control
 * template come from FindResource, which searches the page's resources first and then the
 * application's.
 */
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Data;
using Microsoft.Maui.Controls;
using PersonaControl = Lantedor.Mobile.Windows.Controls.Controls.PersonaView;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class AccessControlPage
{
    /// <summary>
    /// Creates the template that shows a cardholder as a tile.
    /// </summary>
    /// <returns>The cardholder tile template.</returns>
    private DataTemplate CreateCardholderTileTemplate()
    {
        // The factory runs once for each item view created, so every item gets its own persona
        // view whose bindings resolve against that item.
        return new DataTemplate(() =>
        {
            CardholderPersonaView personaView = new();
            personaView.SetValue(PersonaControl.ViewingModeProperty, CollectionViewingMode.Tile);
            personaView.ControlTemplate = (ControlTemplate)FindResource("PersonaViewTileModeControlTemplate")!;

            personaView.SetBinding(PersonaControl.NameProperty,
                new Binding(nameof(ICardholderItem.DisplayName)));
            personaView.SetBinding(PersonaControl.PictureProperty,
                new Binding(nameof(ICardholderItem.PictureData)));
            // IsSelected drives the background through a converter; a missing key leaves the
            // converter null.
            personaView.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(nameof(ICardholderItem.IsSelected),
                    converter: (IValueConverter?)FindResource("SelectedToBackgroundColor")));
            // The four AccessStatus bindings read the same source value and turn it into
            // visibility, color and opacity; the banner text takes it unconverted.
            personaView.SetBinding(PersonaControl.IsBannerVisibleProperty,
                new Binding(nameof(ICardholderItem.AccessStatus),
                    converter: (IValueConverter?)FindResource("AccessStatusToBannerVisibilityConverter")));
            personaView.SetBinding(PersonaControl.BannerTextProperty,
                new Binding(nameof(ICardholderItem.AccessStatus)));
            personaView.SetBinding(PersonaControl.BannerColorProperty,
                new Binding(nameof(ICardholderItem.AccessStatus),
                    converter: (IValueConverter?)FindResource("AccessStatusToColorConverter")));
            personaView.SetBinding(PersonaControl.ImageOpacityProperty,
                new Binding(nameof(ICardholderItem.AccessStatus),
                    converter: (IValueConverter?)FindResource("AccessStatusToOpacityConverter")));

            return personaView;
        });
    }

    /// <summary>
    /// Looks up a resource in the page resources, then in the application resources.
    /// </summary>
    /// <param name="key">The resource key.</param>
    /// <returns>The resource, or null when it is not found.</returns>
    private object? FindResource(string key)
    {
        // A key in the page's resources shadows the same key in the application's.
        if (Resources.TryGetValue(key, out object value))
        {
            return value;
        }

        // Application.Current is checked for null before its resources are searched.
        if (Application.Current is not null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        // Null here reaches the template's casts when neither dictionary holds the key.
        return null;
    }
}
