/*
 * Popup page code-behind, tagged via AttachedViewModel with TimeSelectorPageViewModel; its
 * constructor only loads its XAML.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Pages;

[AttachedViewModel(typeof(TimeSelectorPageViewModel))]
public partial class TimeSelectorPage : Lantedor.Mobile.Core.PopupPage
{
    public TimeSelectorPage()
    {
        // Builds the XAML-declared content; named elements exist only after this call.
        InitializeComponent();
    }
}
