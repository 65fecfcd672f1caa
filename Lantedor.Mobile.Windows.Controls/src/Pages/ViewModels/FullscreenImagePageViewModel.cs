using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

/// <summary>
/// Page model of the fullscreen image page: shows the latest image the caller's observable gives,
/// so a better image arriving later replaces the first one.
/// </summary>
public class FullscreenImagePageViewModel : PageViewModelBase
{
    private readonly IThreadService _threadService;
    private readonly ILogger _logger;
    private IDisposable _imageSubscription;
    private ImageSource _image;

    public FullscreenImagePageViewModel(INavigationService navigationService,
        IThreadService threadService,
        ILogger<FullscreenImagePageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _threadService = threadService;
        _logger = logger;
        GoBackCommand = commandBuilder.Build(() => NavigationService.GoBackAsync());
    }

    /// <summary>
    /// Gets the image shown; null until the observable gives one.
    /// </summary>
    public ImageSource Image
    {
        get => _image;
        private set => SetProperty(ref _image, value);
    }

    /// <summary>
    /// Gets the command that closes the page.
    /// </summary>
    public IAsyncCommand GoBackCommand { get; }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is FullscreenImageParameters imageParameters)
        {
            Title = imageParameters.Title;
            _imageSubscription?.Dispose();
            // Images may come from any thread; the bound property is set on the main thread.
            _imageSubscription = imageParameters.ImageObservable?.Subscribe(
                image => _threadService.InvokeOnMainThread(() => Image = image),
                exception => _logger.LogError(exception, "Failed to get the image to show in full screen"));
        }
    }

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            _imageSubscription?.Dispose();
            _imageSubscription = null;
        }

        base.Destroy(destroying);
    }
}
