/*
 * Code-behind page; constructing it loads its XAML-declared layout.
 */
namespace Lantedor.Mobile.Video.Pages.Views;

public sealed partial class CameraEventsReportFilterPage
{
    public CameraEventsReportFilterPage()
    {
        // Named XAML elements remain null until this runs.
        InitializeComponent();
    }
}
