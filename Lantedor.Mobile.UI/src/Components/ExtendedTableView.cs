/*
 * Extends the table view with five bindable appearance settings: scroll enabling, refresh
 * indicator color, empty section headers, header divider color and header text color. Each is
 * declared TwoWay and wrapped by a plain property over GetValue and SetValue. Nothing here acts on
 * the values, so they take effect only where other code reads them.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedTableView : TableView
    {
        /// <summary>
        /// Scrolling is enabled by default. The color defaults below are blue for the refresh
        /// indicator and gray for both header colors.
        /// </summary>
        public static readonly BindableProperty ScrollEnabledProperty = BindableProperty.Create(nameof(ScrollEnabled), typeof(bool), typeof(ExtendedTableView), true, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshControlColorProperty = BindableProperty.Create(nameof(RefreshControlColor), typeof(Color), typeof(ExtendedTableView), Colors.Blue, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to false, so empty section headers stay off unless a page turns them on.
        /// </summary>
        public static readonly BindableProperty EmptySectionHeadersProperty = BindableProperty.Create(nameof(EmptySectionHeaders), typeof(bool), typeof(ExtendedTableView), false, BindingMode.TwoWay);
        public static readonly BindableProperty HeaderDividerColorProperty = BindableProperty.Create(nameof(HeaderDividerColor), typeof(Color), typeof(ExtendedTableView), Colors.Gray, BindingMode.TwoWay);
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(ExtendedTableView), Colors.Gray, BindingMode.TwoWay);

        public bool ScrollEnabled
        {
            get => (bool)GetValue(ScrollEnabledProperty);
            set => SetValue(ScrollEnabledProperty, value);
        }

        public Color RefreshControlColor
        {
            get => (Color)GetValue(RefreshControlColorProperty);
            set => SetValue(RefreshControlColorProperty, value);
        }

        public bool EmptySectionHeaders
        {
            get => (bool)GetValue(EmptySectionHeadersProperty);
            set => SetValue(EmptySectionHeadersProperty, value);
        }

        public Color HeaderDividerColor
        {
            get => (Color)GetValue(HeaderDividerColorProperty);
            set => SetValue(HeaderDividerColorProperty, value);
        }

        public Color HeaderTextColor
        {
            get => (Color)GetValue(HeaderTextColorProperty);
            set => SetValue(HeaderTextColorProperty, value);
        }
    }
}
