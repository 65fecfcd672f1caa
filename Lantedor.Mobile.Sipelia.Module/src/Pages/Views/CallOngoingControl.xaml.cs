/*
 * Code-behind whose constructor builds this control from its XAML markup.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Sipelia.Pages.Views;

public partial class CallOngoingControl
{
    public CallOngoingControl()
    {
        // Loads the XAML; elements named there are null until this runs.
        InitializeComponent();
    }
}
