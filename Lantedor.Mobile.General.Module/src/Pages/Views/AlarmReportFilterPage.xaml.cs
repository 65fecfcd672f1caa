/*
 * Content page whose layout and controls come from its paired XAML markup.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.General.Pages.Views;

public sealed partial class AlarmReportFilterPage : ContentPage
{
    public AlarmReportFilterPage()
    {
        // Builds the XAML-declared controls; they are unset until this runs.
        InitializeComponent();
    }
}
