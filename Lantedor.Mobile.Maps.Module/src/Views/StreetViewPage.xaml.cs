/*
 * Code-behind for the street view page. Its constructor only loads the layout defined in XAML.
 */
using Microsoft.Maui.Controls.Xaml;

using Lantedor.Mobile.Windows.Controls.Extended;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Maps.ViewModels;

namespace Lantedor.Mobile.Maps.Views
{
    public partial class StreetViewPage
    {
        /// <inheritdoc />
        public StreetViewPage()
        {
            InitializeComponent();
        }
    }
}
