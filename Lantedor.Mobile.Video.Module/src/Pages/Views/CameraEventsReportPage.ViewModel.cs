/*
 * Exposes the page's binding context as its report view model, cast once and then cached.
 */
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Video.Pages.ViewModels;
using Microsoft.Maui.Layouts;

namespace Lantedor.Mobile.Video.Pages.Views;

public partial class CameraEventsReportPage : ContentPage
{
    private CameraEventsReportPageViewModel? _viewModel;
    /// <summary>
    /// A failed cast leaves null and is retried on the next access; once set, later BindingContext
    /// changes are ignored.
    /// </summary>
    private CameraEventsReportPageViewModel? ViewModel => _viewModel ??= BindingContext as CameraEventsReportPageViewModel;
}
