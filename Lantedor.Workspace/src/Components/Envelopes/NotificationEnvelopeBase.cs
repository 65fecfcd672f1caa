using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Envelopes;

/// <summary>
/// Base of the envelopes: a notification the app received (an event, an action or a custom
/// payload), as shown in the mailbox and as a local notification, with what tapping it does.
/// </summary>
public abstract class NotificationEnvelopeBase : INotificationEnvelope
{
    private bool _isRead;

    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationEnvelopeBase"/> class.
    /// </summary>
    protected NotificationEnvelopeBase(IWorkspaceSecurityCenterClient scClient,
                                       IToastMessageService toastService,
                                       INavigationService navigationService,
                                       IEntity sourceEntity,
                                       Notification notification)
    {
        WorkspaceSecurityCenterClient = scClient;
        ToastService = toastService;
        NavigationService = navigationService;
        SourceEntity = sourceEntity;
        Notification = notification;

        UniqueId = notification?.UniqueId ?? Guid.NewGuid();
        Title = notification?.Title;
        SummaryMessage = notification?.Message;
        CreatedTime = notification?.Timestamp ?? DateTime.UtcNow;
        _isRead = notification?.IsRead ?? false;
        SourceName = sourceEntity?.Name;
        AttachedEntities = new List<Guid>();
    }

    /// <inheritdoc />
    public event EventHandler ReadStateChanged;

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;

    /// <inheritdoc />
    public List<Guid> AttachedEntities { get; protected set; }

    /// <summary>
    /// A notification can be answered when its source can receive a message (a user).
    /// </summary>
    public virtual bool CanBeRepliedTo => SourceEntity is IPrivilegedEntity;

    /// <inheritdoc />
    public Guid UniqueId { get; }

    /// <inheritdoc />
    public IEntity SourceEntity { get; }

    /// <inheritdoc />
    public Icons Icon { get; protected set; }

    /// <inheritdoc />
    public string SummaryMessage { get; protected set; }

    /// <inheritdoc />
    public string Title { get; protected set; }

    /// <inheritdoc />
    public string SourceName { get; protected set; }

    /// <inheritdoc />
    public DateTime CreatedTime { get; }

    /// <inheritdoc />
    public virtual bool ProtectAgainstFlood => false;

    /// <inheritdoc />
    public virtual bool UseDefaultBehaviorWhenNotificationClicked => true;

    /// <inheritdoc />
    public bool IsRead
    {
        get => _isRead;
        set
        {
            if (_isRead == value)
            {
                return;
            }

            _isRead = value;
            if (Notification != null)
            {
                Notification.IsRead = value;
            }

            OnPropertyChanged();
            ReadStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Gets the notification the envelope was made from.
    /// </summary>
    protected Notification Notification { get; }

    /// <summary>
    /// Gets the Security Center client.
    /// </summary>
    protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient { get; }

    /// <summary>
    /// Gets the toast service, used to tell the user a navigation failed.
    /// </summary>
    protected IToastMessageService ToastService { get; }

    /// <summary>
    /// Gets the navigation service.
    /// </summary>
    protected INavigationService NavigationService { get; }

    /// <summary>
    /// Gets the message shown when the envelope can't show what it stands for.
    /// </summary>
    protected abstract string FailToNavigateErrorMessage { get; }

    /// <inheritdoc />
    public async Task Execute(string actionId = null)
    {
        IsRead = true;

        if (!string.IsNullOrEmpty(actionId))
        {
            var actions = await GetAdditionnalActionCommandsInternal();
            var action = actions?.FirstOrDefault(a => a.Id == actionId);
            if (action != null)
            {
                if (action.Action?.CanExecute(null) == true)
                {
                    action.Action.Execute(null);
                }

                return;
            }
        }

        await ExecuteDefaultAction();
    }

    /// <summary>
    /// Runs what tapping the envelope in the mailbox does.
    /// </summary>
    public Task ExecuteMailboxAction() => Execute();

    /// <inheritdoc />
    public Task<NotificationOptions> GetNotificationOptions()
    {
        var options = new NotificationOptions
        {
            Title = string.IsNullOrEmpty(SourceName) ? Title : $"{Title} - {SourceName}",
            Description = SummaryMessage,
            IsClickable = true,
            AllowTapInNotificationCenter = true,
        };

        return Task.FromResult(options);
    }

    /// <inheritdoc />
    public virtual Task OnNotificationResult(INavigationService navigationService, INotificationResult result)
    {
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public async Task<bool> ReplyToAsync(string message)
    {
        if (!CanBeRepliedTo || string.IsNullOrWhiteSpace(message))
        {
            return false;
        }

        var response = await ((IPrivilegedEntity)SourceEntity).SendMessageAsync(message, null);
        return response != null && !response.Cancelled && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
    }

    /// <inheritdoc />
    public override string ToString() => $"{GetType().Name}: {Title} ({UniqueId})";

    /// <summary>
    /// Runs what tapping the envelope does when no extra action was chosen.
    /// </summary>
    protected abstract Task ExecuteDefaultAction();

    /// <summary>
    /// Gets the extra actions the envelope offers; none by default.
    /// </summary>
    protected virtual Task<List<INotificationAction>> GetAdditionnalActionCommandsInternal()
    {
        return Task.FromResult<List<INotificationAction>>(null);
    }

    /// <summary>
    /// Shows the message of the notification, with the reply field focused when asked.
    /// </summary>
    protected Task OnDisplayMessageCommandExecute(bool focusOnReply)
    {
        var parameters = new MessageParameters
        {
            Envelope = this,
            DirectNavigation = true,
            FocusOnReply = focusOnReply,
        };

        return NavigateTo(Lantedor.Mobile.Interfaces.Pages.Message.Id, parameters, true);
    }

    /// <summary>
    /// Opens a page; tells the user with <see cref="FailToNavigateErrorMessage"/> when it fails.
    /// </summary>
    protected async Task NavigateTo(string pageId, NavigationParameters parameters, bool useModalNavigation)
    {
        INavigationResult result;
        try
        {
            result = await NavigationService.NavigateAsync(pageId, parameters, useModalNavigation);
        }
        catch (Exception)
        {
            result = null;
        }

        if (result?.Success != true)
        {
            ToastService?.DisplayLongToast(FailToNavigateErrorMessage);
        }
    }

    /// <summary>
    /// Raises <see cref="PropertyChanged"/>.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
