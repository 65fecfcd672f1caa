using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

/// <summary>
/// Page model of the fullscreen media page: swipes through the caller's live list of media and
/// offers the caller's commands for the media shown.
/// </summary>
public class FullscreenMediaPageViewModel : PageViewModelBase
{
    private readonly IPageDialogService _pageDialogService;
    private readonly ILogger _logger;
    private IList<ExtendedCommand<MediaItem>> _commands = new List<ExtendedCommand<MediaItem>>();
    private ObservableCollection<MediaItem> _mediaItems;
    private MediaItem _selectedMediaItem;
    private int _selectedIndex;

    public FullscreenMediaPageViewModel(INavigationService navigationService,
        IPageDialogService pageDialogService,
        ILogger<FullscreenMediaPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _pageDialogService = pageDialogService;
        _logger = logger;
        GoBackCommand = commandBuilder.Build(() => NavigationService.GoBackAsync());
        ShowActionsCommand = commandBuilder.Build(ExecuteShowActionsCommandAsync);
    }

    /// <summary>
    /// Gets the media to swipe through; the caller's own collection, so its changes show here.
    /// </summary>
    public ObservableCollection<MediaItem> MediaItems
    {
        get => _mediaItems;
        private set => SetProperty(ref _mediaItems, value);
    }

    /// <summary>
    /// Gets or sets the position of the media shown.
    /// </summary>
    public int SelectedIndex
    {
        get => _selectedIndex;
        set => SetProperty(ref _selectedIndex, value);
    }

    /// <summary>
    /// Gets or sets the media shown; the commands offered follow it.
    /// </summary>
    public MediaItem SelectedMediaItem
    {
        get => _selectedMediaItem;
        set => SetProperty(ref _selectedMediaItem, value, UpdateSecondaryActionCommands);
    }

    /// <summary>
    /// Gets the caller's commands that can run on the media shown.
    /// </summary>
    public ObservableCollection<ExtendedCommand<MediaItem>> SecondaryActionCommands { get; } = new();

    /// <summary>
    /// Gets the template selector that shows each media according to its type.
    /// </summary>
    public DataTemplateSelector MediaItemTemplateSelector { get; } = new MediaItemTemplateSelector();

    public IAsyncCommand GoBackCommand { get; }

    /// <summary>
    /// Gets the command that lists the available commands and runs the one picked on the media shown.
    /// </summary>
    public IAsyncCommand ShowActionsCommand { get; }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is FullscreenMediaParameters mediaParameters)
        {
            _commands = mediaParameters.Commands ?? new List<ExtendedCommand<MediaItem>>();
            SetMediaItems(mediaParameters.MediaItems);
            SelectedIndex = mediaParameters.SelectedIndex;
            SelectedMediaItem = MediaItems?.ElementAtOrDefault(SelectedIndex);
        }
    }

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            SetMediaItems(null);
        }

        base.Destroy(destroying);
    }

    private void SetMediaItems(ObservableCollection<MediaItem> mediaItems)
    {
        if (MediaItems != null)
        {
            MediaItems.CollectionChanged -= OnMediaItemsCollectionChanged;
        }

        MediaItems = mediaItems;

        if (MediaItems != null)
        {
            MediaItems.CollectionChanged += OnMediaItemsCollectionChanged;
        }
    }

    private void OnMediaItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Once the last media is removed there is nothing left to show, so the page closes.
        if (MediaItems.Count == 0)
        {
            GoBackCommand.ExecuteAsync().FireAndForget();
            return;
        }

        UpdateSecondaryActionCommands();
    }

    private void UpdateSecondaryActionCommands()
    {
        SecondaryActionCommands.Clear();
        if (SelectedMediaItem == null)
        {
            return;
        }

        foreach (var command in _commands.Where(command => command.CanExecute(SelectedMediaItem)))
        {
            SecondaryActionCommands.Add(command);
        }
    }

    private async Task ExecuteShowActionsCommandAsync()
    {
        var mediaItem = SelectedMediaItem;
        if (mediaItem == null)
        {
            return;
        }

        // The item may have finished loading since it was selected, which changes what can run.
        UpdateSecondaryActionCommands();
        if (SecondaryActionCommands.Count == 0)
        {
            return;
        }

        try
        {
            var choice = await _pageDialogService.DisplayActionSheetAsync(mediaItem.Name,
                ResourcesProvider.GetString("STR_CANCEL"),
                null,
                SecondaryActionCommands.Select(command => command.Text).ToArray());

            SecondaryActionCommands.FirstOrDefault(command => command.Text == choice)?.Execute(mediaItem);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred while running an action on media {MediaName}", mediaItem.FullName);
        }
    }
}
