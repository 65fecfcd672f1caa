/*
 * A MAUI content page whose constructor only loads its layout from the paired XAML.
 */
namespace Lantedor.Mobile.Windows.Controls.Pages.Views
{
    public partial class EntityBrowserSelectionPage : global::Microsoft.Maui.Controls.ContentPage
    {
        public EntityBrowserSelectionPage()
        {

            // Named XAML elements are null until this call runs.
            InitializeComponent();
        }
    }
}
