/*
 * Keeps an in-memory, sorted, size-capped call history that is seeded from storage in the
 * constructor and grows whenever the call service reports a completed call. Each completed call is
 * added and trimmed to the cap, then persisted through the storage service and published to
 * CallHistoryChanged as an immutable sorted copy. Dispose detaches the handler from the call
 * service.
 */
using System.Collections.Immutable;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook;

public class CallHistoryService : ICallHistoryService, IDisposable
{
    private ICallService _callService;

    /// <summary>
    /// Cap on retained entries; past it, the entry that sorts last under CallHistoryInfo's ordering
    /// is dropped.
    /// </summary>
    internal const int CALL_HISTORY_LIMIT = 50;

    private ISet<CallHistoryInfo> _callHistoryInfos;
    
    private readonly ICallHistoryStorageService _callHistoryStorageService;
    
    private readonly ILogger _logger;

    public event CallHistoryChangedHandler? CallHistoryChanged;
    
    public CallHistoryService(ICallService callService, ICallHistoryStorageService callHistoryStorageService, ILogger<CallHistoryService> logger)
    {
        _callService = callService;
        _callHistoryStorageService = callHistoryStorageService;

        SetCallHistory(_callHistoryStorageService.GetCallHistory());

        _logger = logger;

        Subscribe();
    }

    public void Dispose()
    {
        Unsubscribe();
    }

    public ISet<CallHistoryInfo> GetAllCallHistory()
    {
        // Returns an immutable copy, so callers cannot change the internal set.
        return _callHistoryInfos?.ToImmutableSortedSet();
    }

    private void Subscribe()
    {
        _callService.CallStateChanged += OnCallStateChanged;
    }

    private void Unsubscribe()
    {
        _callService.CallStateChanged -= OnCallStateChanged;
    }

    private void OnCallStateChanged(Guid callId, CallInfo? callInfo)
    {
        if (callInfo == null)
        {
            _logger.LogError("Call couldn't be added to the history because call info was null");
            return;
        }
        
        // Only completed calls enter the history; intermediate state changes are ignored.
        if (!callInfo.State.IsCompleted())
        {
            return;
        }

        // End time is the moment the completed state is observed; a Rejected state sets the
        // rejected flag.
        var callHistoryInfo = new CallHistoryInfo(callId, callInfo.CallDirection, callInfo.OtherSide, callInfo.UtcStartTime, DateTime.UtcNow, callInfo.State == CallState.Rejected);
        AddToCallHistory(callHistoryInfo);

        // A failed write is only logged: the entry stays in memory and listeners are still
        // notified.
        if (!_callHistoryStorageService.TryWriteHistory(_callHistoryInfos))
        {
            _logger.LogError("History couldn't be written");
        }

        CallHistoryChanged?.Invoke(_callHistoryInfos.ToImmutableSortedSet());
    }

    private void SetCallHistory(ISet<CallHistoryInfo> newCallHistory)
    {
        var sortedSet = new SortedSet<CallHistoryInfo>(newCallHistory);

        // Over the cap, entries are re-added one by one in sorted order so AddToCallHistory trims
        // them; with 60 stored, the first 50 remain.
        if (sortedSet.Count > CALL_HISTORY_LIMIT)
        {
            _callHistoryInfos = new SortedSet<CallHistoryInfo>();
            sortedSet.ForEach(callHistory => AddToCallHistory(callHistory));
        }
        else
        {
            _callHistoryInfos = sortedSet;
        }
    }

    private void AddToCallHistory(CallHistoryInfo callHistoryInfo)
    {
        _callHistoryInfos.Add(callHistoryInfo);

        if (_callHistoryInfos.Count > CALL_HISTORY_LIMIT)
        {
            _callHistoryInfos.Remove(_callHistoryInfos.Last());
        }
    }
}
