/*
 * Immutable snapshot of one call: its identity, direction and remote contact, its current state
 * with when and why that state began, its media mode and whether video is available. An explicit
 * constructor and Deconstruct stand in for positional record syntax, so every property is
 * init-only and the record can still be taken apart in constructor order.
 */
using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Sipelia.Data.Domain;

public record CallInfo
{
    public Guid Id { get; init; }
    public CallState State { get; init; }
    public CallDirection CallDirection { get; init; }
    public Contact OtherSide { get; init; }
    public DateTime UtcStartTime { get; init; }
    /// <summary>
    /// Marks when the current State began, unlike UtcStartTime, which marks the start of the call;
    /// CallHistoryInfo.FromCall copies only UtcStartTime.
    /// </summary>
    public DateTime UtcStateStartTime { get; init; }
    public string StateReason { get; init; }
    public CallMode CallMode { get; init; }
    public bool IsVideoAvailable { get; init; }

    public CallInfo(Guid Id, CallState State, CallDirection CallDirection, Contact OtherSide, DateTime UtcStartTime, DateTime UtcStateStartTime,
        string StateReason, CallMode CallMode, bool IsVideoAvailable)
    {
        this.Id = Id;
        this.State = State;
        this.CallDirection = CallDirection;
        this.OtherSide = OtherSide;
        this.UtcStartTime = UtcStartTime;
        this.UtcStateStartTime = UtcStateStartTime;
        this.StateReason = StateReason;
        this.CallMode = CallMode;
        this.IsVideoAvailable = IsVideoAvailable;
    }

    /// <summary>
    /// The out parameters follow the constructor's order, so positional deconstruction mirrors
    /// construction.
    /// </summary>
    public void Deconstruct(out Guid Id, out CallState State, out CallDirection CallDirection, out Contact OtherSide, out DateTime UtcStartTime,
        out DateTime UtcStateStartTime, out string StateReason, out CallMode CallMode, out bool IsVideoAvailable)
    {
        Id = this.Id;
        State = this.State;
        CallDirection = this.CallDirection;
        OtherSide = this.OtherSide;
        UtcStartTime = this.UtcStartTime;
        UtcStateStartTime = this.UtcStateStartTime;
        StateReason = this.StateReason;
        CallMode = this.CallMode;
        IsVideoAvailable = this.IsVideoAvailable;
    }
}
