/*
 * Code-behind for a PersonaView subclass; its constructor only loads the layout defined in the
 * matching XAML through InitializeComponent.
 */
#nullable enable
using Lantedor.Mobile.Windows.Controls.Controls;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    public partial class CardholderPersonaView : PersonaView
    {
        public CardholderPersonaView()
        {
            InitializeComponent();
        }
    }
}
