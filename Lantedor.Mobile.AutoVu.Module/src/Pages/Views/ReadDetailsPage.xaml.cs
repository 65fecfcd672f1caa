using Lantedor.Mobile.UI;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AutoVu.Pages.Views
{
    /// <summary>
    /// Class ReadDetailsPage. Displays the details of plate read.
    /// </summary>
    public partial class ReadDetailsPage : ContentPage
    {        
        /// <summary>
        /// Content and bindings come from the paired XAML, so this constructor sets no state
        /// itself.
        /// </summary>
        public ReadDetailsPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
