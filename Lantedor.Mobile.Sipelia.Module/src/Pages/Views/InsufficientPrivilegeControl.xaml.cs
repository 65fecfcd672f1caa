/*
 * Code-behind for a XAML view; its constructor only loads the markup via InitializeComponent.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Sipelia.Pages.Views
{
    public partial class InsufficientPrivilegeControl
    {
        public InsufficientPrivilegeControl()
        {
            InitializeComponent();
        }
    }
}
