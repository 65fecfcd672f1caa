/*
 * A content page that loads its XAML layout, pairing with DoorMonitoringPageViewModel through the
 * AttachedViewModel attribute.
 */
using Lantedor.Mobile.AccessControl.Pages.ViewModels;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AccessControl.Pages.Views;

[AttachedViewModel(typeof(DoorMonitoringPageViewModel))]
public partial class DoorMonitoringPage : ContentPage
{
    public DoorMonitoringPage()
    {
        // Builds the XAML-declared controls; code that uses them must run after this call.
        InitializeComponent();
    }
}
