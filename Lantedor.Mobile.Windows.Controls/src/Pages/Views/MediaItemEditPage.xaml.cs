/*
 * Defines a PopupPage subclass whose constructor only builds the components declared in its XAML.
 */
using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Windows.Controls.Pages.Views
{
    public partial class MediaItemEditPage : PopupPage
    {
        public MediaItemEditPage()
        {
            InitializeComponent();
        }
    }
}
