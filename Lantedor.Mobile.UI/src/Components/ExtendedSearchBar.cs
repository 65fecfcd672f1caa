/*
 * Extends the platform search bar with two bindable settings: whether a magnifying-glass icon is
 * shown, and its color. This class only stores them and does nothing with either value, so any
 * drawing must come from code that reads these properties.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedSearchBar : SearchBar
    {
        /// <summary>
        /// Defaults to false, so the icon stays off unless it is set or bound.
        /// </summary>
        public static readonly BindableProperty ShowMagnifyingGlassProperty =
            BindableProperty.Create(
                nameof(ShowMagnifyingGlass),
                typeof(bool),
                typeof(ExtendedSearchBar),
                default(bool),
                BindingMode.TwoWay);

        public static readonly BindableProperty MagnifyingGlassColorProperty =
            BindableProperty.Create(
                nameof(MagnifyingGlassColor),
                typeof(Color),
                typeof(ExtendedSearchBar),
                Colors.Gray,
                BindingMode.TwoWay);

        public bool ShowMagnifyingGlass
        {
            get => (bool)GetValue(ShowMagnifyingGlassProperty);
            set => SetValue(ShowMagnifyingGlassProperty, value);
        }

        public Color MagnifyingGlassColor
        {
            get => (Color)GetValue(MagnifyingGlassColorProperty);
            set => SetValue(MagnifyingGlassColorProperty, value);
        }
    }
}
