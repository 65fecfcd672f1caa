/*
 * Provides a list cell view whose name, description, supplementary text, that text's colour and
 * icon can each be bound per item. Each wrapper property reads and writes through its
 * BindableProperty, so bindings, styles and direct assignments all share one stored value. The
 * visual layout comes from the paired XAML, which the constructor loads.
 */
using Microsoft.Maui.Graphics;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls.Controls
{
   public partial class ListContentViewCell : ContentView
   {
        /// <summary>
        /// Registered with TwoWay as the default mode, so a binding that names no mode also writes
        /// changes made on the cell back to its source. The default value is null.
        /// </summary>
        public static BindableProperty NameProperty =
            BindableProperty.Create("Name",
                                    typeof(string),
                                    typeof(ListContentViewCell),
                                    null,
                                    BindingMode.TwoWay);
        public static BindableProperty DescriptionProperty =
            BindableProperty.Create("Description",
                                    typeof(string),
                                    typeof(ListContentViewCell),
                                    null,
                                    BindingMode.TwoWay);
        public static BindableProperty SupplementaryInfoProperty =
            BindableProperty.Create("SupplementaryInfo",
                                    typeof(string),
                                    typeof(ListContentViewCell),
                                    null,
                                    BindingMode.TwoWay);
        /// <summary>
        /// The default colour is fetched once, when the type's static fields initialize, so every
        /// cell shares that value until a binding or assignment overrides it.
        /// </summary>
        public static BindableProperty SupplementaryInfoTextColorProperty =
           BindableProperty.Create("SupplementaryInfoTextColor",
                                   typeof(Color),
                                   typeof(ListContentViewCell),
                                   ThemeService.GetColor("ForegroundColor"),
                                   BindingMode.TwoWay);
        public static BindableProperty IconProperty =
            BindableProperty.Create("Icon",
                                    typeof(string),
                                    typeof(ListContentViewCell),
                                    null,
                                    BindingMode.TwoWay);

        public string Name
        {
            // With nothing set, this returns the null default.
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
        public string SupplementaryInfo
        {
            get { return (string)GetValue(SupplementaryInfoProperty); }
            set { SetValue(SupplementaryInfoProperty, value); }
        }
        public Color SupplementaryInfoTextColor
        {
            get { return (Color)GetValue(SupplementaryInfoTextColorProperty); }
            set { SetValue(SupplementaryInfoTextColorProperty, value); }
        }
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public ListContentViewCell()
        {
            // Builds the child elements declared in the companion XAML. Without this call the cell
            // would have no content to show.
            InitializeComponent();
        }
    }
}
