using Microsoft.Maui.Controls.Shapes;

namespace Lantedor.Mobile.Sipelia.Pages.Views
{
    /// <summary>
    ///  UI for a contact list.
    /// </summary>
    public partial class ContactListControl
    {
        /// <inheritdoc/>
        public ContactListControl()
        {
            // Builds the XAML search bar, contact list and empty-list label; bindings expect a
            // ContactListControlViewModel.
            InitializeComponent();
        }
    }
}
