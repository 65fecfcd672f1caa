/*
 * Constructs the XAML-defined page; the constructor only loads its markup.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Buttons;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Application.Pages.Calls;

public partial class IncomingCallPage
{
    public IncomingCallPage()
    {
        // Creates the controls declared in the XAML markup.
        InitializeComponent();
    }
}
