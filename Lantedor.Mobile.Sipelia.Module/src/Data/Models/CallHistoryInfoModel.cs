/*
 * Bindable view of one call history entry, created from a CallHistoryInfo record through FromData.
 * Every property except CallId raises change notification through SetProperty, so bound views
 * refresh when one of those values changes.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Sipelia.Data.Models;

public sealed class CallHistoryInfoModel : Bindable
{
    private CallDirection _direction;
    /// <summary>
    /// Plain auto-property, so changing CallId raises no notification.
    /// </summary>
    public Guid CallId { get; set; }

    public CallDirection Direction
    {
        get => _direction;
        set => SetProperty(ref _direction, value);
    }

    private Contact _otherParty;
    public Contact OtherParty
    {
        get => _otherParty;
        set => SetProperty(ref _otherParty, value);
    }

    private DateTime _utcStartedTime;
    public DateTime UtcStartedTime
    {
        get => _utcStartedTime;
        set => SetProperty(ref _utcStartedTime, value);
    }

    private DateTime _utcEndedTime;
    public DateTime UtcEndedTime
    {
        get => _utcEndedTime;
        set => SetProperty(ref _utcEndedTime, value);
    }

    /// <summary>
    /// Computed from the UTC value; nothing here raises a change for LocalEndedTime, so setting
    /// UtcEndedTime notifies only UtcEndedTime.
    /// </summary>
    public DateTime LocalEndedTime => _utcEndedTime.ToLocalTime();

    private bool _wasRejected;
    public bool WasRejected
    {
        get => _wasRejected;
        set => SetProperty(ref _wasRejected, value);
    }

    public CallHistoryInfoModel(
        Guid callid,
        CallDirection direction,
        Contact otherParty,
        DateTime utcStartedTime,
        DateTime utcEndedTime,
        bool wasRejected)
    {
        CallId = callid;
        // The constructor assigns through the setters, so notifications already fire during
        // construction.
        Direction = direction;
        OtherParty = otherParty;
        UtcStartedTime = utcStartedTime;
        UtcEndedTime = utcEndedTime;
        WasRejected = wasRejected;
    }

    public static CallHistoryInfoModel FromData(CallHistoryInfo c) =>
        new CallHistoryInfoModel(c.callId, c.callDirection, c.otherParty, c.callStarted, c.callEnded, c.wasRejected);
}
