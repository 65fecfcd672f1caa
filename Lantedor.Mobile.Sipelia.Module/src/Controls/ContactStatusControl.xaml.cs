/*
 * Code-behind whose constructor builds the control's XAML-declared visual tree.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Sipelia.Controls;

public partial class ContactStatusControl
{
    public ContactStatusControl()
    {
        // XAML-named elements stay null until this runs.
        InitializeComponent();
    }
}
