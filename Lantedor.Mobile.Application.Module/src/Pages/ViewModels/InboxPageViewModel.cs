using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Components.Envelopes;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

/// <summary>
/// A view model for the Mailbox page that handles the mail display.
/// </summary>
public sealed class InboxPageViewModel : PageViewModelBase
{
    private readonly IPageDialogService _pageDialogService;
    private readonly IToastMessageService _toastService;
    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    private readonly IResourcesProviderService _resourcesProviderService;
    private readonly IMailboxService _mailBoxService;
    private ICollection<INotificationEnvelope> _envelopes = new List<INotificationEnvelope>();
    private uint _unreadCount;
    private bool _isRefreshing;
    private object? _selectedItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="InboxPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">An instance of the <see cref="INavigationService"/>that handles page navigation.</param>
    /// <param name="mailboxService">An instance of the <see cref="IMailboxService"/> class.</param>
    /// <param name="pageDialogService">An instance of the <see cref="IPageDialogService"/>.</param>
    /// <param name="toastService">The <see cref="IToastMessageService"/> error message toasts.</param>
    /// <param name="logger">An instance of <see cref="ILogger"/></param>
    /// <param name="threadService">An instance of the <see cref="IThreadService"/>.</param>
    /// <param name="resourcesProviderService">The resource provider service.</param>
    public InboxPageViewModel(INavigationService navigationService,
        IMailboxService mailboxService,
        IPageDialogService pageDialogService,
        IToastMessageService toastService,
        ILogger logger,
        IThreadService threadService,
        IResourcesProviderService resourcesProviderService,
        ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _mailBoxService = mailboxService.ThrowIfNull();
        _pageDialogService = pageDialogService;
        _toastService = toastService;
        _logger = logger;
        _threadService = threadService;
        _resourcesProviderService = resourcesProviderService;
        Title = _resourcesProviderService.GetString("Str_Inbox");

        DoneCommand = commandBuilder.Build(OnDoneCommandExecuteAsync);
        ShowEnvelopeCommand = commandBuilder.Build<NotificationEnvelopeBase>(OnShowEnvelopeCommandsExecuteAsync);
        ClearEnvelopeCommand = commandBuilder.Build<NotificationEnvelopeBase>(OnClearEnvelopeExecuteAsync);
        ClearAllEnvelopesCommand = commandBuilder.Build(OnClearAllEnvelopesExecuteAsync);
        RefreshCommand = commandBuilder.Build(OnRefreshCommandExecuteAsync);
        _mailBoxService.EnvelopesChanged += OnMailBoxServiceEnvelopesChanged;
        _mailBoxService.UnreadCountChanged += OnMailBoxServiceUnreadCountChanged;
    }

    /// <summary>
    /// Gets the list of <see cref="INotificationEnvelope"/> to display.
    /// </summary>
    public ICollection<INotificationEnvelope> Envelopes
    {
        get => _envelopes;
        private set => SetProperty(ref _envelopes, value);
    }

    /// <summary>
    /// Gets the unread messages count.
    /// </summary>
    public uint UnreadCount
    {
        get => _unreadCount;
        private set => SetProperty(ref _unreadCount, value);
    }

    /// <summary>
    /// Gets or sets the <see langword="true"/> if the mail box is being refreshed; Otherwise it is <see langword="false"/>.
    /// </summary>
    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    /// <summary>
    /// Gets or sets the selected item.
    /// </summary>
    public object? SelectedItem
    {
        get => _selectedItem;
        set
        {
            // Selection is ignored while a refresh is running, so an item is not opened from a
            // list that is about to be replaced. Clearing to null is still allowed.
            if (IsRefreshing && value != null)
            {
                return;
            }

            SetProperty(ref _selectedItem, value);
        }
    }

    public IAsyncCommand<NotificationEnvelopeBase> ShowEnvelopeCommand { get; }

    /// <summary>
    /// Gets the command used to goes back to main menu.
    /// </summary>
    public IAsyncCommand DoneCommand { get; }

    /// <summary>
    /// Gets the command used to clear a message.
    /// </summary>
    public IAsyncCommand<NotificationEnvelopeBase> ClearEnvelopeCommand { get; }

    /// <summary>
    /// Gets the command used to clear all messages.
    /// </summary>
    public IAsyncCommand ClearAllEnvelopesCommand { get; }

    /// <summary>
    /// Gets the command used to refresh the mail box.
    /// </summary>
    public IAsyncCommand RefreshCommand { get; }

    /// <inheritdoc />
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        Envelopes = _mailBoxService.GetEnvelopes();
        // Counted locally on first load. After that, the count follows only the value pushed by
        // the UnreadCountChanged event.
        UnreadCount = Convert.ToUInt32(Envelopes.Count(message => !message.IsRead));
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        if (parameters is InboxParameters pageParameters && pageParameters.Envelope != null)
        {
            // Runs the delayed open on the main thread, so the page can finish appearing before
            // the envelope action runs.
            await _threadService.InvokeOnMainThreadAsync(async () =>
            {
                await Task.Delay(1000); // Delay to let the app show the header notification
                await OnShowEnvelopeCommandsExecuteAsync(pageParameters.Envelope);
            });
        }
    }

    private Task GoBackIfEmptyAsync()
    {
        // Closes the modal inbox once no envelopes are left. It relies on Envelopes having been
        // replaced by the EnvelopesChanged event during the preceding await.
        return Envelopes.Count <= 0 ? NavigationService.GoBackAsync(useModalNavigation: true) : Task.CompletedTask;
    }

    private void OnMailBoxServiceEnvelopesChanged(object? sender, EventArgs b)
    {
        // The whole collection is replaced, not edited in place, so bindings observe the change
        // through the property setter.
        Envelopes = _mailBoxService.GetEnvelopes();
    }

    private void OnMailBoxServiceUnreadCountChanged(object? sender, uint unreadCount)
    {
        UnreadCount = unreadCount;
    }

    private Task OnDoneCommandExecuteAsync()
    {
        return NavigationService.GoBackAsync(useModalNavigation: true);
    }

    /// <summary>
    /// A null parameter, or an envelope no longer in the list, such as after a double tap, is
    /// ignored without touching the service.
    /// </summary>
    private async Task OnClearEnvelopeExecuteAsync(NotificationEnvelopeBase envelope)
    {
        if (envelope is null)
        {
            return;
        }

        try
        {
            if (Envelopes.Contains(envelope))
            {
                // When the last envelope is removed, the mailbox is emptied rather than the single
                // envelope destroyed.
                if (Envelopes.Count == 1)
                {
                    await _mailBoxService.EmptyAsync();
                }
                else
                {
                    await _mailBoxService.DestroyAsync(envelope); // The Envelopes collection Changed event is raised here
                }

                await GoBackIfEmptyAsync();
                _logger.LogInformation("Message deleted");
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to delete message");
            _toastService.DisplayLongToast(_resourcesProviderService.GetString("STR_ERROR_APPLY_CHANGES"));
        }
    }

    private async Task OnClearAllEnvelopesExecuteAsync()
    {
        try
        {
            var deleteString = _resourcesProviderService.GetString("STR_DELETE");
            var cancelString = _resourcesProviderService.GetString("STR_CANCEL");
            var result = await _pageDialogService.DisplayAlertAsync(null, _resourcesProviderService.GetString("STE_ACTION_DELETE_ALL_NOTIFICATIONS"),
                deleteString, cancelString);
            // When the user cancels the prompt nothing is deleted, yet the informational log line
            // below still runs.
            if (result)
            {
                await _mailBoxService.EmptyAsync();
                await GoBackIfEmptyAsync();
            }

            _logger.LogInformation("Deleted all messages");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to delete messages");
            _toastService.DisplayLongToast(_resourcesProviderService.GetString("STR_ERROR_APPLY_CHANGES"));
        }
    }

    private async Task OnRefreshCommandExecuteAsync()
    {
        try
        {
            IsRefreshing = true;

            await _mailBoxService.RefreshMailboxAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to refresh Inbox");
            _toastService.DisplayShortToast(_resourcesProviderService.GetString("STR_ERROR_REFRESH_PAGE"));
        }
        finally
        {
            // Always cleared, even after a failure, so item selection is not left blocked by the
            // SelectedItem guard.
            IsRefreshing = false;
        }
    }

    /// <summary>
    /// When the ListView's selected item changes, this function will evaluate the mailbox action code.
    /// </summary>
    /// <param name="envelope">The <see cref="NotificationEnvelopeBase"/> instance.</param>
    private Task OnShowEnvelopeCommandsExecuteAsync(NotificationEnvelopeBase envelope)
    {
        // No action runs once the page is destroyed. This matters for the delayed open started
        // from OnNavigatedTo.
        return envelope is not null && !IsDestroyed ? envelope.ExecuteMailboxAction() : Task.CompletedTask;
    }

    protected override void Destroy(bool destroying)
    {
        // Events are detached only on real destruction. Otherwise the service keeps this view
        // model alive and keeps updating it.
        if (destroying)
        {
            _mailBoxService.EnvelopesChanged -= OnMailBoxServiceEnvelopesChanged;
            _mailBoxService.UnreadCountChanged -= OnMailBoxServiceUnreadCountChanged;
        }

        base.Destroy(destroying);
    }
}
