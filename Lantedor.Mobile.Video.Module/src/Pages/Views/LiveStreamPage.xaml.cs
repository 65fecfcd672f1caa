/*
 * Hosts the live stream view and reshapes its video area when the device turns. The constructor
 * resolves a display info service and subscribes to its changes, each change sets the video view's
 * row span, and Destroy removes that subscription.
 */
using System.CodeDom.Compiler;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Video.Pages.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using NavigationPage = Microsoft.Maui.Controls.NavigationPage;

namespace Lantedor.Mobile.Video.Pages.Views;

[AttachedViewModel(typeof(LiveStreamPageViewModel))]
public partial class LiveStreamPage : ContentPage, IDestructible
{
    private readonly IDeviceDisplayInfoService _deviceDisplayInfoService;

    public bool IsDestroyed { get; private set; }

    public LiveStreamPage()
    {
        InitializeComponent();

        // The handler added next stays attached until Destroy runs, so the service holds a
        // reference to this page until then.
        _deviceDisplayInfoService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
        _deviceDisplayInfoService.DisplayInfoChanged += OnDeviceDisplayInfoChanged;
    }

    private void RefreshLayout(DisplayInfo displayInfo)
    {
        // Portrait keeps the video in one row, while landscape spans two rows and so also covers
        // the row beneath it. Any other orientation leaves the span as it was.
        if (displayInfo.Orientation == DisplayOrientation.Portrait)
        {
            _videoView.SetValue(Grid.RowSpanProperty, 1);
        }
        else if (displayInfo.Orientation == DisplayOrientation.Landscape)
        {
            _videoView.SetValue(Grid.RowSpanProperty, 2);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        NavigationPage.SetHasNavigationBar(this, false);
    }

    private void OnDeviceDisplayInfoChanged(object sender, DisplayInfo displayInfo)
    {
        RefreshLayout(displayInfo);
    }

    public void Destroy()
    {
        // Detaching here stops later display changes from reaching this page, and IsDestroyed then
        // reports that teardown has run.
        _deviceDisplayInfoService.DisplayInfoChanged -= OnDeviceDisplayInfoChanged;
        IsDestroyed = true;
    }
}
