using System.Collections.Specialized;


using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Envelopes;

using Microsoft.Extensions.Logging;

using INotificationEnvelope = Lantedor.Mobile.Interfaces.Envelopes.INotificationEnvelope;

namespace Lantedor.Mobile.Application.Services;

[PrivilegeUsage("{99d21656-4500-4044-b715-6737f65796b2}")]
internal sealed class MailboxService : Bindable, IMailboxService
{
    /// <summary>
    /// Serializes every change to the envelope list; DestroyInternalAsync relies on being called
    /// while this is held.
    /// </summary>
    private readonly SemaphoreSlim _semaphoreSlim = new(1, 1);
    private readonly ObservableRangeCollection<INotificationEnvelope> _internalEnvelopes = new();
    private readonly IEnvelopeBuilderService _envelopeBuilderService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IPushNotificationsManager _pushNotificationsManager;
    private readonly IBadgeService _badgeService;
    private readonly IWorkspace _workspace;
    private readonly IToastMessageService _toastService;
    private readonly ILogger _logger;
    private readonly Debouncer _updateCountDebouncer;
    private uint _unreadCount;

    public event EventHandler? Emptied;
    public event EventHandler? EnvelopesChanged;
    public event EventHandler<uint>? UnreadCountChanged;

    public uint UnreadCount
    {
        get => _unreadCount;
        set => SetProperty(ref _unreadCount, value, OnUnreadCountChanged);
    }

    public MailboxService(IWorkspaceSecurityCenterClient scClient,
        IToastMessageService toastService,
        IWorkspace workspace,
        IEnvelopeBuilderService envelopeBuilderService,
        IPushNotificationsManager pushNotificationsManager,
        IBadgeService badgeService,
        ILogger<MailboxService> logger)
    {
        ///These values are subjected to change after more profiling
        _updateCountDebouncer = new(false, OnDebouncerUpdateBadgeCount, 250, 1000);
        _envelopeBuilderService = envelopeBuilderService;
        _toastService = toastService;
        _workspaceSecurityCenterClient = scClient;
        _pushNotificationsManager = pushNotificationsManager;
        _badgeService = badgeService;
        _workspace = workspace;
        _logger = logger;

        _workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;
        _workspace.ModulesLoaded += OnWorkspaceModulesLoaded;
        _internalEnvelopes.CollectionChanged += InternalEnvelopesOnCollectionChanged;
    }
    
    public ICollection<INotificationEnvelope> GetEnvelopes()
    {
        return _internalEnvelopes.ToList();
    }

    public async Task DestroyAsync(INotificationEnvelope envelope)
    {
        await _semaphoreSlim.WaitAsync();

        try
        {
            // The envelope is removed only if it was still in the list, so a second call for the
            // same envelope does nothing.
            if (await DestroyInternalAsync(envelope, clearDefinitively: true))
            {
                _internalEnvelopes.Remove(envelope);
            }
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }

    public async Task EmptyAsync()
    {
        await EmptyInternalAsync(clearDefinitively: true);
    }

    public async Task RefreshMailboxAsync()
    {
        // Unread count is reset to zero and the badge is set before fetching, so a failed fetch
        // leaves an empty mailbox instead of stale entries.
        await EmptyInternalAsync();

        _badgeService.SetBadge((int)UnreadCount);

        var notifications = await _pushNotificationsManager.GetNotificationsAsync();

        if (notifications == null || notifications.Count == 0)
        {
            return;
        }

        // Each source entity is fetched once in a single batch call, even when several
        // notifications share it.
        var entitiesToFetch = new HashSet<Guid>(FairGuidComparer.Default);

        notifications.ForEach(item => entitiesToFetch.Add(item.SourceEntity));
        var entitiesFetched = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(entitiesToFetch, new[] { "FirstName", "LastName" });

        List<INotificationEnvelope> envelopesToAdd = [];
        HashSet<Guid> notificationsTakenCareOf = new(FairGuidComparer.Default);

        foreach (var notification in notifications)
        {
            // Notifications repeating a UniqueId are skipped, so each one yields envelopes only
            // once.
            if (!notificationsTakenCareOf.Add(notification.UniqueId))
            {
                continue;
            }

            // Entity can be null when it was not returned; the envelope builder receives it as is.
            var entity = entitiesFetched.FirstOrDefault(item => item.Id == notification.SourceEntity);

            var envelopes = await _envelopeBuilderService.CreateEnvelopesAsync(entity, notification);

            if (envelopes is not null)
            {
                envelopesToAdd.AddRange(envelopes);
            }
        }

        await InsertEnvelopesAsync(envelopesToAdd);

        // The toast shows the count after insertion, which may be lower than the number received
        // once the inbox size limit is applied.
        if (UnreadCount != 0)
        {
            _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_UNREAD_MESSAGE_COUNT"), UnreadCount));
        }
    }

    private async Task EmptyInternalAsync(bool clearDefinitively = false)
    {
        await _semaphoreSlim.WaitAsync();

        try
        {
            // Iterates over a copy because the live collection is cleared afterward.
            List<INotificationEnvelope> envelopes = [.. _internalEnvelopes];

            foreach (var envelope in envelopes)
            {
                await DestroyInternalAsync(envelope);
            }

            _internalEnvelopes.Clear();
        }
        finally
        {
            _semaphoreSlim.Release();
        }

        // Set outside the semaphore; the count is forced to zero whatever DestroyInternalAsync
        // decremented.
        UnreadCount = 0;

        // Only an explicit empty clears notifications on the server side; a refresh or a log-off
        // keeps them.
        if (clearDefinitively)
        {
            await _pushNotificationsManager.ClearAllNotificationsAsync();
        }

        Emptied?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// This method must be called within a semaphore 
    /// </summary>
    private async Task<bool> DestroyInternalAsync(INotificationEnvelope envelope, bool clearDefinitively = false)
    {
        bool destroyed = false;

        if (_internalEnvelopes.Contains(envelope))
        {
            // Unsubscribing stops a later read toggle on a removed envelope from changing the
            // count.
            envelope.ReadStateChanged -= OnReadStateChanged;

            if (!envelope.IsRead)
            {
                // UnreadCount is unsigned, so it must only drop for envelopes that were counted as
                // unread.
                UnreadCount--;
            }

            if (clearDefinitively)
            {
                await _pushNotificationsManager.ClearNotificationsAsync([envelope.UniqueId]);
            }

            destroyed = true;
        }

        return destroyed;
    }

    public async Task<IList<INotificationEnvelope>> InsertEnvelopesAsync(List<INotificationEnvelope> envelopes)
    {
        // Works on a local copy and writes it once in finally, so subscribers get one change per
        // batch rather than one per envelope.
        List<INotificationEnvelope> envelopesToAdd = [];

        await _semaphoreSlim.WaitAsync();

        // Read under the lock, so a batch filed at the same time is counted.
        var unreadCount = UnreadCount;
        try
        {
            foreach (var mailboxEnvelope in envelopes)
            {
                if (_internalEnvelopes.Contains(mailboxEnvelope))
                {
                    continue;
                }

                if (!mailboxEnvelope.IsRead)
                {
                    unreadCount++;
                }

                mailboxEnvelope.ReadStateChanged += OnReadStateChanged;
                // Inserting at 0 reverses the input order, so the last envelope of the batch ends
                // up at the top.
                envelopesToAdd.Insert(0, mailboxEnvelope);

                //Remove an old message if we are over the threshold
                if ((_internalEnvelopes.Count + 1) > _workspaceSecurityCenterClient.InboxSizePerUser)
                {
                    // The oldest envelope by CreatedTime is evicted. The count does not include
                    // envelopes still pending in this batch, so the list can pass InboxSizePerUser
                    // after the range insert.
                    var envelopeToRemove = _internalEnvelopes.MinBy(item => item.CreatedTime);

                    if (envelopeToRemove != null)
                    {
                        // An evicted envelope is dropped locally only; its server notification is
                        // not cleared.
                        if (await DestroyInternalAsync(envelopeToRemove))
                        {
                            _internalEnvelopes.Remove(envelopeToRemove);
                        }
                    }
                }
            }

            // One range insert raises one change event for the whole batch.
            _internalEnvelopes.InsertRange(0, envelopesToAdd, NotifyCollectionChangedAction.Add);
        }
        finally
        {
            UnreadCount = unreadCount;
            
            _semaphoreSlim.Release();
        }

        return envelopesToAdd;
    }
    
    /// Events

    private void OnWorkspaceModulesLoaded(object? sender, EventArgs eventArgs)
    {
        // Refresh only with a live session; otherwise there is nothing to fetch.
        if (_workspaceSecurityCenterClient.IsLoggedOn)
        {
            RefreshMailboxAsync()
                .OnException(ex => _logger.LogError(ex, "Problem occured when refreshing mailbox"))
                .FireAndForget();
        }
    }

    private void OnWorkspaceSecurityCenterClientDisconnected(object? sender, Interfaces.Services.DisconnectedEventArgs disconnectedEventArgs)
    {
        ///We need to wipe the data if user logoff, but not if user change page since the data used to create 
        ///the envelope is the same.
        if (_workspaceSecurityCenterClient.LastSignOutMethod == SignOutMethod.ManuallySignOut)
        {
            EmptyInternalAsync()
                .OnException(e => _logger.LogError(e, "An exception has occurred while clearing mailbox"))
                .FireAndForget();
        }
    }

    private void InternalEnvelopesOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        EnvelopesChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnUnreadCountChanged()
    {
        _updateCountDebouncer.Trigger();
        UnreadCountChanged?.Invoke(this, UnreadCount);
    }

    private void OnDebouncerUpdateBadgeCount()
    {
        _badgeService.SetBadge((int)UnreadCount);
    }

    //Will be triggered when the user change the UnreadStatus of an envelope
    private void OnReadStateChanged(object? sender, EventArgs eventArgs)
    {
        if (sender is not NotificationEnvelopeBase envelope)
        {
            return;
        }

        if (envelope.IsRead)
        {
            // The count follows each toggle one step at a time; the envelope is assumed to have
            // flipped from the opposite state.
            UnreadCount--;
        }
        else
        {
            UnreadCount++;
        }

        ///Update PushNotificationManager to keep track of Mailbox and do not needlessly destroy it.
        var notificationUpdate = new NotificationUpdate(envelope.UniqueId, envelope.IsRead);

        _pushNotificationsManager.UpdateNotificationsAsync([notificationUpdate])
            .OnException(e => _logger.LogError(e, "Unable to update notification"))
            .FireAndForget();
    }
}
